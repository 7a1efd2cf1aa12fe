/*
 * Keeps a fighter's fight tallies and a list of ranked fighter entries, and formats the tallies as
 * a wins-losses-draws string. No method keeps the counts consistent with each other: totalFights,
 * winsByKO and lossesByKO are stored exactly as given.
 */
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace com.gardedex.mma.shared.data {
    public class FighterWinLossRecordData : SerializableSFSType {
        #region fields
        private int totalFights;
        private int wins;
        private int draws;
        private int losses;
        private int winsByKO;
        private int lossesByKO;
        /// <summary>
        /// Starts as an empty list, so it is only null if a null is assigned through
        /// RankedFighterDatas.
        /// </summary>
        private ArrayList rankedFighterDatas = new ArrayList();
        #endregion


        #region constructor

        public FighterWinLossRecordData()
        {
        }

        #endregion

        #region getters and setters

        public int TotalFights {
            get { return totalFights; }
            set { totalFights = value; }
        }

        public int Wins {
            get { return wins; }
            set { wins = value; }
        }

        public int WinsByKO
        {
            get { return winsByKO; }
            set { winsByKO = value; }
        }

        public int Draws {
            get { return draws; }
            set { draws = value; }
        }

        public int Losses {
            get { return losses; }
            set { losses = value; }
        }

        public int LossesByKO
        {
            get { return lossesByKO; }
            set { lossesByKO = value; }
        }

        public ArrayList RankedFighterDatas {
            get { return rankedFighterDatas; }
            set { rankedFighterDatas = value; }
        }

        #endregion

        #region data functions

        /// <summary>
        /// Casts the entry at idx; an index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public RankedFighterData GetRankedFighterDataByIdx(int idx)
        {
            return (RankedFighterData)rankedFighterDatas[idx];
        }

        #endregion

        public override string ToString() {
            return wins.ToString() + "-" + losses.ToString() + "-" + draws.ToString();
        }

        /// <summary>
        /// Formats the record with one result of the given kind taken away, never going below zero;
        /// draw is checked before meWin. Example: 5 wins, 2 losses, 1 draw with meWin true and draw
        /// false gives 4-2-1, and with draw true gives 5-2-0.
        /// </summary>
        public string ToString(bool meWin, bool draw) {
            int w = wins;
            int l = losses;
            int d = draws;
            if (draw)
            {
                if (d > 0)
                    d--;
            }
            else if (meWin)
            {
                if (w > 0)
                    w--;
            }
            else
            {
                if (l > 0)
                    l--;
            }
            return w.ToString() + "-" + l.ToString() + "-" + d.ToString();
        }
    }
}
