/*
 * Completes the first BaseQuest found in the scene as soon as the player's weapon set changes.
 * FindPlayer looks up the Player-tagged object and snapshots which of five weapons its
 * CharInventory holds. Update keeps retrying that lookup until it succeeds, then compares current
 * holdings with the snapshot each frame and calls Completed(true) on any difference, gained or
 * lost. Start also grants 100 gold.
 */
using UnityEngine;

public class ListnerInventar : MonoBehaviour
{
  private CharInventory _characterInventory;
  private bool ak;
  private bool pist;
  private bool knife;
  private bool rpg;
  private bool shotg;

  /// <summary>
  /// Records which weapons the player holds when found, so a change in any of them counts as a
  /// pickup.
  /// </summary>
  private void Start()
  {
    this.FindPlayer();
    AchievementsManager.AddGold(100);
  }

  private void Update()
  {
    if (this._characterInventory == null)
    {
      this.FindPlayer();
    }
    else
    {
      // Any single flag differing, e.g. pistol false in the snapshot and true now, falls through
      // to completion.
      if (this.ak == this._characterInventory.HasWeapon(Weapon.WeaponID.automatic) && this.pist == this._characterInventory.HasWeapon(Weapon.WeaponID.pistol) && (this.knife == this._characterInventory.HasWeapon(Weapon.WeaponID.knife) && this.rpg == this._characterInventory.HasWeapon(Weapon.WeaponID.rocketgun)) && this.shotg == this._characterInventory.HasWeapon(Weapon.WeaponID.shotgun))
        return;
      Object.FindObjectOfType<BaseQuest>().Completed(true);
    }
  }

  private void FindPlayer()
  {
    GameObject player = GameObject.FindGameObjectWithTag("Player");
    // With no player or no inventory yet, _characterInventory stays null and Update calls this
    // again next frame.
    if (player == null)
      return;
    this._characterInventory = player.GetComponent<CharInventory>();
    if (this._characterInventory == null)
      return;
    this.ak = this._characterInventory.HasWeapon(Weapon.WeaponID.automatic);
    this.pist = this._characterInventory.HasWeapon(Weapon.WeaponID.pistol);
    this.knife = this._characterInventory.HasWeapon(Weapon.WeaponID.knife);
    this.rpg = this._characterInventory.HasWeapon(Weapon.WeaponID.rocketgun);
    this.shotg = this._characterInventory.HasWeapon(Weapon.WeaponID.shotgun);
  }
}
