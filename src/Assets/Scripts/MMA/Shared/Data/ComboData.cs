/*
 * Describes one combo by id and name, together with its SlotsCollection and a
 * BaseAttribsHandlerData attribute block; the references stay null until they are set.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class ComboData : SerializableSFSType
    {
        /// <summary>
        /// Held by reference, so changes made through Attribs show up in this combo.
        /// </summary>
        private BaseAttribsHandlerData attribs;
        private int comboId;
        private String name;
        private SlotsCollection slotsCollection;
        
        public ComboData(){ }

        public int ComboId
        {
            get { return comboId; }
            set { comboId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public SlotsCollection SlotsCollection
        {
            get { return slotsCollection; }
            set { slotsCollection = value; }
        }

        public BaseAttribsHandlerData Attribs
        {
            get { return attribs; }
            set { attribs = value; }
        }
    }
}
