/*
 * Replaces the inherited attributes with the given values and refreshes the shown text.
 */
namespace Multilanguage.Components.UI
{
    public class TMPStringSetting : StringSetting
    {
        public void SetAttribute(params object[] attributes)
        {
            _Attributes = attributes;
            Refresh();
        }
    }
}
