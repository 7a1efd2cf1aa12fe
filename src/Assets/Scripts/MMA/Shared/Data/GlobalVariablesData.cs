/*
 * Holds global game settings as a serializable object: the time cost of a fight and the game
 * version.
 */
using UnityEngine;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class GlobalVariablesData : SerializableSFSType
    {
        #region fields
        private int fightTimeCost;
        /// <summary>
        /// The version is a single float, so it compares as a number rather than as a dotted
        /// string.
        /// </summary>
        private float gameVersion;
        #endregion


        #region constructor

        public GlobalVariablesData()
        {
        }

        #endregion

        #region getters and setters
        
        public int FightTimeCost
        {
            get { return fightTimeCost; }
            set { fightTimeCost = value; }
        }

        public float GameVersion {
            get { return gameVersion; }
            set { gameVersion = value; }
        }
        #endregion
    }
}
