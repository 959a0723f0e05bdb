// Stand-in for Graphy (Tayx, asset not rebuilt): the overlay's manager holds the state of each module.
using UnityEngine;

namespace Tayx.Graphy
{
    public class GraphyManager : MonoBehaviour
    {
        public enum ModuleState { FULL, TEXT, BASIC, BACKGROUND, OFF }

        public ModuleState FpsModuleState { get; set; }
        public ModuleState RamModuleState { get; set; }
        public ModuleState AudioModuleState { get; set; }
        public ModuleState AdvancedModuleState { get; set; }
    }
}
