/*
 * Static catalog of every buildable part: its name, the slots it fits, the score needed to unlock
 * it, its cost and its hp, damage and speed. partValueByName looks an entry up by name, and
 * PartReporitory copies each entry onto the scene part with the same GameObject name, so names
 * here must match those objects.
 */
using UnityEngine;

public class PartsInfo
{
	/// <summary>
	/// Each of these four arrays is shared by the ten entries of one limb group, so those entries
	/// hold the same array instance and a change to one entry's slotKeys shows in all ten.
	/// </summary>
	private static Slot.SlotKey[] avambracci = new Slot.SlotKey[]
	{
		Slot.SlotKey.avambraccio_destro,
		Slot.SlotKey.avambraccio_sinistro
		
	};
	private static Slot.SlotKey[] braccia = new Slot.SlotKey[]
	{				
		Slot.SlotKey.braccio_destro,
		Slot.SlotKey.braccio_sinistro
		
	};
	private static Slot.SlotKey[] coscie  = new Slot.SlotKey[]
	{				
		Slot.SlotKey.coscia_destra,
		Slot.SlotKey.coscia_sinistra
	};

	private static Slot.SlotKey[] gambe  = new Slot.SlotKey[]
	{					
		Slot.SlotKey.gamba_destra,
		Slot.SlotKey.gamba_sinistra
	};

	/// <summary>
	/// Columns follow the constructor: name, slots, minScore, cost, hp, damage, speed, effectName.
	/// For example body_3 unlocks at score 100, costs 2000 and gives 130 hp with no damage or
	/// speed. Within each group minScore never decreases from _1 to _10, every effectName is null,
	/// and only body_7 to body_10 and the leg groups have nonzero speed. The upperleg rows repeat
	/// the upperarm numbers and the foreleg rows repeat the forearm numbers, adding only speed.
	/// </summary>
	public static PartValue[] partValues = new PartValue[]
	{
		new PartValue("body_1",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  0,  500,  100,   0, 0,null),
		new PartValue("body_2",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  0,  700,  120,   0, 0,null),
		new PartValue("body_3",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  100,  2000,  130,   0, 0,null),
		new PartValue("body_4",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  200,  2000,  150,   0, 0,null),
		new PartValue("body_5",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  500,  10000,  200,   0, 0,null),
		new PartValue("body_6",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  2000,  10000, 200,   10, 0,null),
		new PartValue("body_7",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  5000,  25000,  250,   10, 2,null),
		new PartValue("body_8",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  10000,  50000,  250,   20, 2,null),
		new PartValue("body_9",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  20000,  100000,  300,   20, 5,null),
		new PartValue("body_10",   new Slot.SlotKey[]{Slot.SlotKey.corpo},  50000,  150000,  300,   40, 5,null),
		


		
		new PartValue("head_1",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   0,  100,   50,   0, 0,null),
		new PartValue("head_2",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   0,  200,   60,   0, 0,null),
		new PartValue("head_3",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   100,  1000,   70,   0, 0,null),
		new PartValue("head_4",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   150,  2000,   80,   2, 0,null),
		new PartValue("head_5",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   400,  7000,   90,   2, 0,null),
		new PartValue("head_6",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   1000,  8000,  100,   2, 0,null),
		new PartValue("head_7",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   6000,  15000, 110,   4, 0,null),
		new PartValue("head_8",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   15000, 40000, 120,   4, 0,null),
		new PartValue("head_9",	  new Slot.SlotKey[]{Slot.SlotKey.testa},   25000, 90000, 150,   4, 0,null),
		new PartValue("head_10",   new Slot.SlotKey[]{Slot.SlotKey.testa},  45000,  120000, 200,   7, 0,null),

		new PartValue("upperarm_1", avambracci,   0, 100,   5, 10, 0,null),
		new PartValue("upperarm_2", avambracci,   0, 200,   5, 15, 0,null),
		new PartValue("upperarm_3", avambracci,   200, 1000,  15,   15, 0,null),
		new PartValue("upperarm_4", avambracci,   200, 2000,  15,   20, 0,null),
		new PartValue("upperarm_5", avambracci,   500, 5000,  15,   25, 0,null),
		new PartValue("upperarm_6", avambracci,   1000, 7000, 25,   25, 0,null),
		new PartValue("upperarm_7", avambracci,   2000, 10000, 25,   30, 0,null),
		new PartValue("upperarm_8", avambracci,   5000, 20000, 50,   30, 0,null),
		new PartValue("upperarm_9", avambracci,   10000, 30000, 50,   50, 0,null),
		new PartValue("upperarm_10", avambracci,   20000, 50000, 100,  50, 0,null),
		new PartValue("forearm_1",   braccia,   0,   100,   5, 10, 0,null),
		new PartValue("forearm_2",   braccia,   100,   200,  5, 15, 0,null),	
		new PartValue("forearm_3",   braccia,   100,   1000,  5, 20, 0,null),	
		new PartValue("forearm_4",   braccia,   500,   2000,  5, 25, 0,null),	
		new PartValue("forearm_5",   braccia,   700,   5000,  5, 30, 0,null),	
		new PartValue("forearm_6",   braccia,   900,   7000,  5, 35, 0,null),	
		new PartValue("forearm_7",   braccia,   3000,   10000,  5, 40, 0,null),	
		new PartValue("forearm_8",   braccia,   6000,   20000,  5, 45, 0,null),	
		new PartValue("forearm_9",   braccia,   20000,   30000,  5, 50, 0,null),	
		new PartValue("forearm_10",   braccia,   40000,   50000,  5, 55, 0,null),	

		
		new PartValue("upperleg_1",  coscie,   0, 100,   5, 10, 10,null),
		new PartValue("upperleg_2",  coscie,   0, 200,   5, 15, 12,null),
		new PartValue("upperleg_3",  coscie, 200, 1000,   15, 15, 13,null),
		new PartValue("upperleg_4",  coscie, 200, 2000,   15, 20, 15,null),
		new PartValue("upperleg_5",  coscie, 500, 5000,   15, 25, 16,null),
		new PartValue("upperleg_6",  coscie, 1000, 7000, 25, 25, 16,null),
		new PartValue("upperleg_7",  coscie, 2000, 10000, 25, 30, 18,null),
		new PartValue("upperleg_8",  coscie, 5000, 20000, 50, 30, 20,null),
		new PartValue("upperleg_9",  coscie, 10000, 30000, 50, 50, 22,null),
		new PartValue("upperleg_10",  coscie, 20000, 50000, 100, 50, 22,null),
		new PartValue("foreleg_1",   gambe,    0, 100,  5, 10, 10,null),
		new PartValue("foreleg_2",   gambe,   100, 200,   5, 15, 10,null),	
		new PartValue("foreleg_3",   gambe,   100, 1000,   5, 20, 12,null),	
		new PartValue("foreleg_4",   gambe,   500, 2000,   5, 25, 12,null),	
		new PartValue("foreleg_5",   gambe,   700, 5000,   5, 30, 14,null),	
		new PartValue("foreleg_6",   gambe,   900, 7000,   5, 35, 14,null),	
		new PartValue("foreleg_7",   gambe,   3000, 10000,   5, 40, 20,null),	
		new PartValue("foreleg_8",   gambe,   6000, 20000,   5, 45, 20,null),	
		new PartValue("foreleg_9",   gambe,   20000, 30000,   5, 50, 25,null),	
		new PartValue("foreleg_10",   gambe,   40000, 50000,   5, 55, 25,null),	



	};

	/// <summary>
	/// Compares with ==, so the match is exact and case-sensitive; the first entry with that name
	/// is returned, or null when none has it.
	/// </summary>
	public static PartValue partValueByName(string name)
	{
		foreach(PartValue value in partValues)
		{
			if(value.partName == name)
			{
				return value;
			}

		}
		return null;
	}

	/// <summary>
	/// One catalog row; marked Serializable so Unity can serialize it as the partValue field of a
	/// Part.
	/// </summary>
	[System.Serializable]
	public class PartValue
	{
		/// <summary>
		/// Stores the arguments as given, with no checks, so a null or shared slotKeys array is
		/// kept as is.
		/// </summary>
		public PartValue(string partName, Slot.SlotKey[] slotKeys, float minScore, float cost, float hp, float damage, float speed, string effectName)
		{
			this.partName = partName;
			this.slotKeys = slotKeys;
			this.minScore = minScore;
			this.cost = cost;
			this.hp = hp;
			this.damage = damage;
			this.speed = speed;
			this.effectName = effectName;
		}

		public string effectName;
		public string partName;
		public Slot.SlotKey[] slotKeys;
		public float minScore;
		public float cost;
		public float hp;
		public float damage;
		public float speed;
		/// <summary>
		/// Not set by the constructor, so every catalog entry starts with 0 here.
		/// </summary>
		public float _value;
	}
}
