/*
 * Acts as a trigger pickup for an item-finding quest step: when a collider carrying a
 * CharInventory enters, the item is granted, and the step either hands over to the next object or
 * completes the quest.
 */
using UnityEngine;

public class FindItemJob : MonoBehaviour {

	public enum TYPE_ITEM { NONE, MOLOTOV, GRENADES };

	public TYPE_ITEM typeItem;
	public GameObject next_obj;

	public int itemCount = 10;

	private void OnTriggerEnter( Collider c ) {
        CharInventory ci = c.GetComponent<CharInventory>();

        if ( ci != null ) {
            // Only MOLOTOV adds a weapon and itemCount bullets here.
            if ( typeItem == TYPE_ITEM.GRENADES ) {
			}
			else
				if ( typeItem == TYPE_ITEM.MOLOTOV ) {
				ci.AddWeapon( Weapon.WeaponID.molotov );
				ci.AddBullets( Weapon.WeaponID.molotov, itemCount );
			}


			// A set next_obj chains steps by hiding this one and showing the next; the last step,
			// with no next_obj, completes the parent BaseQuest.
			if ( next_obj ) {
				gameObject.SetActive( false );
				next_obj.SetActive( true );
			}
			else
				GetComponentInParent<BaseQuest>().Completed( true );
        }
    }
}
