/*
 * Holds a block of nine integer attributes (strength, dexterity, constitution, stand-up and ground
 * attack and defence, grappling, speed) and lets blocks be copied, added and subtracted field by
 * field. The fields are protected, so subclasses can reach them directly. The operators always
 * build a fresh object and leave both operands unchanged. No bounds are enforced: values may go
 * negative, and in the default unchecked context an int overflow wraps silently.
 */
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
    public class BaseAttribsHandlerData : SerializableSFSType
    {
        protected int strength;
        protected int dexterity;
        protected int constitution;
        protected int standUpAttack;
        protected int standUpDefence;
        protected int onTheGroundAttack;
        protected int onTheGroundDefence;
        protected int grappling;
        protected int speed;

        public BaseAttribsHandlerData()
        {
        }

        /// <summary>
        /// Copies all nine fields from a, so later edits to the new object do not touch a; a null a
        /// throws NullReferenceException when its first field is read.
        /// </summary>
        public BaseAttribsHandlerData(BaseAttribsHandlerData a)
        {
            strength = a.strength;
            dexterity = a.dexterity;
            constitution = a.constitution;
            standUpAttack = a.standUpAttack;
            standUpDefence = a.standUpDefence;
            onTheGroundAttack = a.onTheGroundAttack;
            onTheGroundDefence = a.onTheGroundDefence;
            grappling = a.grappling;
            speed = a.speed;
        }

        public int Strength
        {
            get { return strength; }
            set { strength = value; }
        }

        public int Dexterity
        {
            get { return dexterity; }
            set { dexterity = value; }
        }

        public int Constitution
        {
            get { return constitution; }
            set { constitution = value; }
        }

        public int StandUpAttack
        {
            get { return standUpAttack; }
            set { standUpAttack = value; }
        }

        public int StandUpDefence
        {
            get { return standUpDefence; }
            set { standUpDefence = value; }
        }

        public int OnTheGroundAttack
        {
            get { return onTheGroundAttack; }
            set { onTheGroundAttack = value; }
        }

        public int OnTheGroundDefence
        {
            get { return onTheGroundDefence; }
            set { onTheGroundDefence = value; }
        }

        public int Grappling
        {
            get { return grappling; }
            set { grappling = value; }
        }

        public int Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        /// <summary>
        /// Sums the blocks field by field into a new object, e.g. strength 5 plus 3 gives 8 and
        /// speed 2 plus -1 gives 1. The result is always a plain BaseAttribsHandlerData even when a
        /// or b is a subclass, so subclass data is not carried over. A null operand throws.
        /// </summary>
        public static BaseAttribsHandlerData operator +(BaseAttribsHandlerData a, BaseAttribsHandlerData b)
        {
            return new BaseAttribsHandlerData
            {
                strength = a.strength + b.strength,
                dexterity = a.dexterity + b.dexterity,
                constitution = a.constitution + b.constitution,
                standUpAttack = a.standUpAttack + b.standUpAttack,
                standUpDefence = a.standUpDefence + b.standUpDefence,
                onTheGroundAttack = a.onTheGroundAttack + b.onTheGroundAttack,
                onTheGroundDefence = a.onTheGroundDefence + b.onTheGroundDefence,
                grappling = a.grappling + b.grappling,
                speed = a.speed + b.speed
            };
        }

        /// <summary>
        /// Subtracts b from a field by field into a new object, e.g. strength 5 minus 8 gives -3.
        /// Together with +, (a + b) - b gives back a's values unless an int overflowed along the
        /// way.
        /// </summary>
        public static BaseAttribsHandlerData operator -(BaseAttribsHandlerData a, BaseAttribsHandlerData b)
        {
            return new BaseAttribsHandlerData
            {
                strength = a.strength - b.strength,
                dexterity = a.dexterity - b.dexterity,
                constitution = a.constitution - b.constitution,
                standUpAttack = a.standUpAttack - b.standUpAttack,
                standUpDefence = a.standUpDefence - b.standUpDefence,
                onTheGroundAttack = a.onTheGroundAttack - b.onTheGroundAttack,
                onTheGroundDefence = a.onTheGroundDefence - b.onTheGroundDefence,
                grappling = a.grappling - b.grappling,
                speed = a.speed - b.speed
            };
        }
    }
}
