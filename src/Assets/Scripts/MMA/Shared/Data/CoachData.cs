/*
 * Describes a coach: its id, martial-art group, name, prices in two currencies, the styles it
 * offers as an array, an untyped ArrayList of style assignments and its trainings as a typed list.
 * All public members are field-backed properties with no checks. A private helper copies the
 * trainings into a second list that is created with the object.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using System.Collections;

namespace com.gardedex.mma.shared.data
{
    public class CoachData : SerializableSFSType
    {
        /// <summary>
        /// Untyped ArrayList, so anyone reading it must cast each element.
        /// </summary>
        private ArrayList stylesAssignments;
        private List<TrainingData> trainings;
        private int coachId;
        private int martialArtGroupId;
        private String name;
        private int price;
        private int premiumPrice;
        private MartialArtStyleData[] styles;

        /// <summary>
        /// Created at construction and so never null, unlike trainings, which stays null until it
        /// is assigned.
        /// </summary>
        private List<TrainingData> trainingsList = new List<TrainingData>();

        public CoachData()
        {
        }

        public int CoachId
        {
            get { return coachId; }
            set { coachId = value; }
        }

        public int MartialArtGroupId
        {
            get { return martialArtGroupId; }
            set { martialArtGroupId = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Price
        {
            get { return price; }
            set { price = value; }
        }

        public int PremiumPrice
        {
            get { return premiumPrice; }
            set { premiumPrice = value; }
        }

        public MartialArtStyleData[] Styles
        {
            get { return styles; }
            set { styles = value; }
        }

        public ArrayList StylesAssignments
        {
            get { return stylesAssignments; }
            set { stylesAssignments = value; }
        }

        public List<TrainingData> Trainings
        {
            get { return trainings; }
            set { trainings = value; }
        }

        /// <summary>
        /// Appends each entry of trainings to trainingsList in order. Calling it twice adds every
        /// entry twice, and it throws if trainings is still null.
        /// </summary>
        private void MakeTrainingList()
        {
            for (int i = 0; i < trainings.Count; i++)
            {
                TrainingData data = this.trainings[i];
                trainingsList.Add(data);
            }
        }
    }
}
