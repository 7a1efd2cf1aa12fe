/*
 * Describes one hit inside a round: damage, attack and defence values, the attacker's id, a ground
 * flag and a Specials bit field. Each HIT_ constant is its own power of two, so several outcomes
 * can be packed into Specials at once, and each Check helper tests one of them.
 */
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;

namespace com.gardedex.mma.shared.data
{
	public class HitData : SerializableSFSType {
		
		private float damage = 0;
		private float attack = 0;
		private float defence = 0;
		private int specials = 0;
		
		private int attackerId = 0;
		
		private bool onTheGround = false;
		
		/// <summary>
		/// Each value occupies a separate bit; HIT_NONE is zero and sets no bit.
		/// </summary>
		public static int HIT_NONE = 0;
		public static int HIT_KO = 1;
		public static int HIT_COUNTER = 2;
		public static int HIT_WEAKEN = 4;
		public static int HIT_GRAPPLE = 8;
		public static int HIT_CRITICAL = 16;
		public static int HIT_BOUNCE = 32;
		public static int HIT_STUN = 64;
		public static int HIT_DODGE = 128;

		public HitData()
		{
		}

		public float Damage
		{
			get { return damage; }
			set { damage = value; }
		}

		public float Attack
		{
			get { return attack; }
			set { attack = value; }
		}

		public float Defence
		{
			get { return defence; }
			set { defence = value; }
		}

		public int Specials
		{
			get { return specials; }
			set { specials = value; }
		}

		public int AttackerId
		{
			get { return attackerId; }
			set { attackerId = value; }
		}

		public bool OnTheGround
		{
			get { return onTheGround; }
			set { onTheGround = value; }
		}

		public bool CheckKO()
		{
			return Check (HIT_KO);
		}

		public bool CheckCounter()
		{
			return Check (HIT_COUNTER);
		}
		
		public bool CheckWeaken()
		{
			return Check (HIT_WEAKEN);
		}

		public bool CheckGrapple()
		{
			return Check (HIT_GRAPPLE);
		}

		public bool CheckCritical()
		{
			return Check (HIT_CRITICAL);
		}
		
		public bool CheckBounce()
		{
			return Check (HIT_BOUNCE);
		}
		
		public bool CheckStun()
		{
			return Check (HIT_STUN);
		}
		
		public bool CheckDodge()
		{
			return Check (HIT_DODGE);
		}
		
		/// <summary>
		/// True only when every bit of the mask is set in Specials. With Specials 17 (16 | 1),
		/// Check(HIT_KO) and Check(HIT_CRITICAL) return true, Check(HIT_COUNTER) returns false, and
		/// Check(17) returns true; a mask of 0 returns true for any Specials.
		/// </summary>
		public bool Check(int value)
		{
			return (specials & value) == value;
		}
	}
}
