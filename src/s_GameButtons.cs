/*
 * Drives one UI button that either summons a creature or casts a spell through s_Special, as
 * chosen by specialType plus creatureSpawn or spellCast. At start and after each use, the button
 * is disabled for cooldownValue seconds. After that it is re-enabled each frame only while the
 * matching FindCost value is below the shared chaos. Summon refreshes the s_Counter counts right
 * after spawning.
 */
using UnityEngine.UI;
using UnityEngine;

public class s_GameButtons : MonoBehaviour {

	public enum Creatures {Golem, Dragon}
	public enum Specials {Spawn, Spell}
	public enum Spells {Explosion, Undead, Haste}


	public s_Special special;
	public s_Counter counter;
	public Specials specialType;
	public Creatures creatureSpawn;
	public Spells spellCast;

	[SerializeField]
	private float cooldownValue = 2f;

	private Button thisButton;
	private float timer;
	private bool cooling;
	
	void Start () {
		thisButton = GetComponent<Button> ();
		// Starting in the cooling state makes a new button wait a full cooldown before its first
		// use.
		timer = cooldownValue;
		cooling = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (cooling) 
		{
			thisButton.interactable = false;

			timer -= Time.deltaTime;

			if (timer < 0)
			{
				// Resetting the timer here gives the next cooldown the full cooldownValue again.
				timer = cooldownValue;
				cooling = false;
			}

		}
		else 
		{
			
			if (specialType == Specials.Spawn) 
			{
				if (creatureSpawn == Creatures.Golem) 
				{
					// A cost equal to chaos also disables the button. With chaos 20, a cost of 20
					// keeps it off, while chaos 20.1 turns it on.
					if (special.FindCost ("Golem") >= s_chaosBar.chaos) 
					{
						thisButton.interactable = false;
					} 
					else
					{
						thisButton.interactable = true;
					}
				} 
				else if (creatureSpawn == Creatures.Dragon)
				{
					if (special.FindCost ("Dragon") >= s_chaosBar.chaos) 
					{
						thisButton.interactable = false;
					} 
					else
					{
						thisButton.interactable = true;
					}
				}
			}

			if (specialType == Specials.Spell) 
			{
				if (spellCast == Spells.Explosion) 
				{
					if (special.FindCost ("Explosion") >= s_chaosBar.chaos) 
					{
						thisButton.interactable = false;
					} 
					else 
					{
						thisButton.interactable = true;
					}
				}
				else if (spellCast == Spells.Undead) 
				{
					if (special.FindCost ("Undead") >= s_chaosBar.chaos) 
					{
						thisButton.interactable = false;
					} 
					else 
					{
						thisButton.interactable = true;
					}
				}
				else if (spellCast == Spells.Haste) 
				{
					if (special.FindCost ("Haste") >= s_chaosBar.chaos) 
					{
						thisButton.interactable = false;
					} 
					else 
					{
						thisButton.interactable = true;
					}
				}
			}
		}
	}

	public void Summon ()
	{
		if (specialType == Specials.Spawn) 
		{
			if (creatureSpawn == Creatures.Golem) 
			{
				special.summonGolem ();
				cooling = true;
				counter.ReloadCounterValues ();
			} 
			else if (creatureSpawn == Creatures.Dragon)
			{
				special.summonDragon ();
				cooling = true;
				counter.ReloadCounterValues ();
			}
		}
	}

	public void CastSpell ()
	{
		if (specialType == Specials.Spell) {
			if (spellCast == Spells.Explosion) {
				special.Explosion ();
				cooling = true;
			} else if (spellCast == Spells.Undead) {
				special.Undead ();
				cooling = true;
			} else if (spellCast == Spells.Haste) {
				Debug.Log ("Haste Spell");
				special.Haste ();
				cooling = true;
				// Lock runs after Haste has started, so Haste passes its own unlocked check. The
				// lock then blocks other s_Special spells until s_Special's Update clears it.
				special.Lock ();
			}
		}
	}
}
