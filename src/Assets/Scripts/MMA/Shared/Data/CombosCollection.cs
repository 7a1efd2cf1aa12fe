/*
 * Stores combos in an ArrayList and keeps a dictionary keyed by ComboId for lookup. The list is
 * assigned from outside through Combos, so SetDictionary must run after that before
 * GetComboFromDictionary can find anything. After that, AddCombo keeps both structures in step.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class CombosCollection : SerializableSFSType
    {
        private ArrayList combos;
        private Dictionary<int, ComboData> combosDict = new Dictionary<int, ComboData>();

        public CombosCollection(){ }

        public ArrayList Combos
        {
            get { return combos; }
            set { combos = value; }
        }

        /// <summary>
        /// Throws while combos is still null; AddCombo does the same.
        /// </summary>
        public int CombosCount { get { return combos.Count; } }

        public ComboData GetComboByIdx(int idx)
        {
            return (ComboData) combos[idx];
        }
        
        /// <summary>
        /// Returns null rather than throwing when no combo has this id.
        /// </summary>
        public ComboData GetComboFromDictionary(int idx)
        {
            if (combosDict.ContainsKey(idx))
            {
                return combosDict[idx];
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Rebuilds the index from combos. With duplicate ids the first one wins, e.g. ids 4, 7, 4
        /// leave the item at position 0 under key 4.
        /// </summary>
        public void SetDictionary()
        {
            combosDict.Clear();
            
            for (int i = 0; i < combos.Count; i++)
            {
                ComboData data = (ComboData)combos[i];
                if (!combosDict.ContainsKey(data.ComboId))
                {
                    combosDict.Add(data.ComboId,data);
                }
            }
        }

        /// <summary>
        /// Always appends to the list but indexes only an id not seen before, so a duplicate can be
        /// reached only by position.
        /// </summary>
        public void AddCombo(ComboData combo)
        {
            if (!combosDict.ContainsKey(combo.ComboId))
            {
                combosDict.Add(combo.ComboId,combo);
            }
            combos.Add(combo);
        }
    }
}
