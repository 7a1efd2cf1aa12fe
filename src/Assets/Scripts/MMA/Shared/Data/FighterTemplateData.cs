/*
 * Describes a fighter template with an id, a name, an attribute set and maximum energy, time and
 * health. FighterData records a TemplateId, and GameData indexes these objects by TemplateId in
 * SetFighterTemplatesDictionary.
 */
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class FighterTemplateData : SerializableSFSType
    {
        #region fields
        private BaseAttribsHandlerData attribs;
        private int templateId;
        private string name;

        /// <summary>
        /// Stored as floats, the same type as FighterData's maximums, so values carry across
        /// without conversion.
        /// </summary>
        private float maxEnergy;
        private float maxTime;
        private float maxHealth;
        #endregion


        #region constructor

        public FighterTemplateData()
        {
        }

        #endregion

        #region getters and setters

        public int TemplateId
        {
            get { return templateId; }
            set { templateId = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public float MaxEnergy {
            get { return maxEnergy; }
            set { maxEnergy = value; }
        }

        public float MaxTime {
            get { return maxTime; }
            set { maxTime = value; }
        }

        public float MaxHealth {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        public BaseAttribsHandlerData Attribs {
            get { return attribs; }
            set { attribs = value; }
        }

        #endregion
    }
}
