/*
 * Character database; the playable query keeps the records' stored order, which FirstCharacters
 * relies on.
 */
using System.Collections.Generic;

namespace TH.DAO
{
    public class CharacterDataBase : ADataBase<CharacterDataBase, CharacterData>
    {
        public List<CharacterData> GetCharacterDataPlayable()
        {
            return m_data.FindAll(x => x.playable);
        }
    }
}
