/*
 * Drives the game host through scripted scenarios for the hero and checks the text it prints. Each
 * test builds a script and hands it to HostRun.Run. The script is either an example file alone or
 * an example followed by extra command lines. Each test then asserts on substrings, prefixes or
 * suffixes of the returned text. The expected strings hold exact object paths, member names and
 * formatted numbers, so a change in print format or in the order of script steps breaks these
 * assertions.
 */
using Xunit;

public class HeroTests
{
    /// <summary>
    /// Builds the script that HostRun.Run executes. The first line includes the named example, and
    /// each extra argument follows as its own line in the given order, so the extra commands come
    /// after the example's lines. With no extra arguments the array holds only the include line.
    /// For example, Run("hero.txt", "frames 1") yields "include examples/hero.txt" and then "frames
    /// 1".
    /// </summary>
    static string Run(string example, params string[] more)
    {
        string[] lines = new string[more.Length + 1];
        // The examples/ prefix is added here, so callers pass a bare file name.
        lines[0] = "include examples/" + example;
        // Copying from index 1 leaves slot 0 for the include line, which is why the array is sized
        // more.Length + 1.
        more.CopyTo(lines, 1);
        return HostRun.Run(lines);
    }

    [Fact]
    public void MoveJumpsClimbsKicksOffTheWallAndFliesWithEachControl()
    {
        string o = Run("move.txt");
        // Newlines inside an expected string pin the order of adjacent prints, not just their
        // presence.
        Assert.Contains("m_IsGrounded = True\nHero.GTAThirdPersonCharacter.m_IsGrounded = False\nresult: True", o);
        Assert.Contains("Hero.Transform.rotation = (-0, 180, 0)\nHero.Rigidbody.velocity = (0, -0.5, -2.5)", o);
        Assert.Contains("result: True\nHero.Rigidbody.velocity", o);
        Assert.DoesNotContain("exception", o);
        // The same variable is reused for a second, independent run of the controls script.
        o = Run("controls.txt");
        // StartsWith checks the very first printed lines, so any new print placed before them in
        // the script breaks this assertion.
        Assert.StartsWith("result: True\nThug/Spine.Transform.localRotation = (290, 0, 0)\nresult: 1\nresult: 1\n"
            + "Runner.Transform.position = (10, 0, 2)\nresult: 0.6\nresult: 0.4\nresult: 0\nThug.Transform.position = (0, 0, 1.2", o);
        // EndsWith covers the tail, including the final newline after the last print.
        Assert.EndsWith("rotation = (-0, 0, 0)\nHero.Transform.rotation = (-0, 80.658, 0)\nresult: 0.74\n", o);
    }

    [Fact]
    public void MeleeLocksOnPunchesCountsComboAndPaysForTheKill()
    {
        string o = Run("melee.txt");
        // The first two results are false and then true, so the lock-on is checked both before and
        // after a target is present.
        Assert.StartsWith("result: False\nresult: True\nHero.GTAThirdPersonUserControl.TargetFightingMode = Thug", o);
        Assert.Contains("result: 1\nresult: 0\nThug.CharLife.CurrentHealth = 60\nHUD/Combo/Label.Text.text = Combo X 2", o);
        Assert.Contains("Hurt.GameObject.activeSelf = False\nHUD/Hurt.GameObject.activeSelf = True", o);
        Assert.Contains("Knife(Clone)\nThug.CharLife.CurrentHealth = 0", o);
        // The gold write to prefs is the payout for the kill checked by the assertion above.
        Assert.Contains("prefs: PlayerGold = 100", o);
    }

    [Fact]
    public void MeleeTargetIsKeptAsFarAsTheSearchReaches()
    {
        // Puts the thug on the diagonal at (2,0,2), about 2.83 units from the origin, before one
        // tap of Fire1. A heading of 45 degrees is atan2(2, 2), so the hero turned toward that
        // target.
        string o = Run("hero.txt", "include examples/target.txt", "set Thug.Transform.position (2,0,2)", "frames 1",
            "input Fire1 down", "frames 1", "input Fire1 up", "wait 0.5", "print Hero.Transform.rotation");
        // Only the prefix "(-0, 45" is matched, so the decimals printed for the angle do not
        // matter.
        Assert.Contains("Hero.Transform.rotation = (-0, 45", o);
    }

    [Fact]
    public void FallenBodyKnocksDownAHeroJumpingIntoIt()
    {
        // Raises the thug's Hips child to a height of 2.4 and waits 2 seconds. It marks the thug
        // as not standable, and only then makes the hero jump, so the jump lands on that body.
        string o = Run("hero.txt", "include examples/target.txt", "set Thug.Transform.position (0,0,0.2)", "new Thug/Hips",
            "set Thug/Hips.Transform.localPosition (0,2.4,0)", "wait 2", "call Thug.GTAThirdPersonCharacter.SetIsStandable false",
            "frames 2", "input Jump down", "frames 3", "input Jump up", "wait 0.5", "print Hero.RagdollHelper.ragdolled");
        Assert.Contains("Hero.RagdollHelper.ragdolled = True", o);
    }

    [Fact]
    public void ShootReloadsFromStockAimsAndFiresShotgunAndRocket()
    {
        string o = Run("shoot.txt");
        Assert.StartsWith("Hero/RightHand/Pistol(Clone).Pistol.WeaponAmmo = 0\nDummy.CharLife.CurrentHealth = 600\n"
            + "Hero/RightHand/Pistol(Clone).Pistol.WeaponAmmo = 6\nDummy.CharLife.CurrentHealth = 450\nTargetImage.IsAimModeOn = True", o);
        Assert.Contains("BattleTarget = Spine\nDummy/Spine.MeshRenderer.material = baseOutlineMaterial\nCameraRig.CameraFollowChar._distance = 0.6", o);
        Assert.Contains("_playerPersonal = Hero", o);
        Assert.Contains("Dummy.CharLife.CurrentHealth = 390", o);
        Assert.EndsWith("Dummy.CharLife.CurrentHealth = 324.062\n", o);
    }

    [Fact]
    public void AutoAimSkipsTargetsBehindWalls()
    {
        // The hero is turned to face +x (rotation y 90). The dummy stands at x 8, and the wall box
        // is centred at x 4 and y 1. Because its height is 3, the wall spans y from -0.5 to 2.5,
        // blocking the line between them. The wall is then deactivated, and the target is printed
        // again.
        string o = Run("hero.txt", "set Hero.Transform.rotation (0,90,0)", "new Dummy CharLife Animator CapsuleCollider",
            "set Dummy.Transform.position (8,0,0)", "new Wall BoxCollider", "set Wall.Transform.position (4,1,0)", "set Wall.BoxCollider.size (0.5,3,3)",
            "frames 1", "call Hero.CharInventory.AddWeapon pistol", "call Hero.GTAThirdPersonCharacter.TakeWeapon pistol", "wait 1.2",
            "print Hero.GTAThirdPersonUserControl.BattleTarget", "active Wall false", "wait 1.2", "print Hero.GTAThirdPersonUserControl.BattleTarget");
        // The two prints are adjacent: no target while the wall stands, then the dummy's Spine
        // once it is inactive.
        Assert.Contains("BattleTarget = null\nHero.GTAThirdPersonUserControl.BattleTarget = Spine", o);
    }

    [Fact]
    public void ThrowMolotovShieldAndMagicBall()
    {
        string o = Run("throw.txt");
        // The first printed line is the thug's health after the first throw.
        Assert.StartsWith("Thug.CharLife.CurrentHealth = 228", o);
        Assert.Contains("Thrown = True\nHUD/ShieldButton/Button.GameObject.activeSelf = False\nThug.CharLife.CurrentHealth = 137", o);
        Assert.Contains("Thrown = False\nHero/LeftLowerArm/Shield.ShieldController.Thrown = False\nerror: Not finding dataAniamtion!", o);
        Assert.Contains("MagicBall(Clone).Transform.position = (2.788, 1.2, 2.788)\nHero.CharLife.CurrentHealth = 70\n", o);
        // The run ends with a full object dump: name, active flag, tag, layer, position, component
        // list and children.
        Assert.EndsWith("Web [active] tag=Untagged layer=0 position=(0.3, 1.2, 0.3)\n  components: Transform, SpiderWebController, SphereCollider, Rigidbody\n  children: none\n", o);
    }

    [Fact]
    public void DamageBlastRagdollGettingUpAndDeath()
    {
        string o = Run("damage.txt");
        // These three lines checked in order tie the blast damage on both characters to the thug
        // falling into a ragdoll.
        Assert.Contains("Thug.CharLife.CurrentHealth = 74.149\nHero.CharLife.CurrentHealth = 87.025\nThug.RagdollHelper.ragdolled = True", o);
        Assert.Contains("ragdolled = True\nThug.RagdollHelper.ragdolled = False\nHero.RagdollHelper.ragdolled = False", o);
        Assert.Contains("Hero.CharLife.CurrentHealth = 0\nHero.RagdollHelper.ragdolled = True", o);
        Assert.EndsWith("prefs: GameDifficultyParam = 0.8\n", o);
        // A second script reuses o, and its output is checked independently of the damage run.
        o = Run("ragdolls.txt");
        Assert.StartsWith("Crate.DestroyableObject.CurrentHealth = 15\nresult: null\n", o);
        Assert.Contains("CapsuleCollider, CharacterJointDisabler\n", o);
        // Checks that the leg joint is connected to Hips and that the Hips body has gravity on.
        Assert.Contains("CapsuleCollider, CharacterJoint\n  children: none\nThug/Hips/LeftUpperLeg.CharacterJoint.connectedBody = Hips\nThug/Hips.Rigidbody.useGravity = True", o);
        Assert.Contains("Doll.Transform.position = (20, 1, 0)\nlog: Doll collided with Beam, giving score 3000\nDoll.Animator.enabled = False\n"
            + "Doll.StairDismount.score = 3000\nScorePopup(Clone).TextMesh.text = 3000", o);
        Assert.Contains("components: Transform, StairDismount, Animator (disabled), RagdollScript, ClearRagdoll, RagdollPartScript", o);
        // The last dumped object has only a Transform and RagdollPartScript, and no children.
        Assert.EndsWith("components: Transform, RagdollPartScript\n  children: none\n", o);
    }

    [Fact]
    public void HudPanelsBarsHintsAndPause()
    {
        string o = Run("hud.txt");
        Assert.StartsWith("HUD.GTAUIManager.UIType = move", o);
        Assert.Contains("HUD.GTAUIManager.UIType = fight\nHUD/_charFightPanel.GameObject.activeSelf = True", o);
        Assert.Contains("fillAmount = 0.2\nHUD/Life.Image.color = (1, 1, 1, 0.95)\nHUD/Hints/Health.Text.text = Low health! Use an aid kit", o);
        Assert.Contains("HighlightingImage, NicerOutline\n  children: none\nHUD/_charFightPanel/Hit.Image.color = (1, 1, 1, 0.77)\nHUD/_charFightPanel/Hit.Image.color = (1, 1, 1, 1)", o);
        Assert.Contains("HealthbarA(Clone)/Fill.Image.fillAmount = 0.5\nThug/Bar/Fill.Image.fillAmount = 0.5\nThug/Bar/Fill.Image.color = (1, 1, 1, 1)", o);
        Assert.Contains("analytics: level_up {level: 1}\nHUD/Profile.Image.color = (1, 1, 1, 0.52)", o);
        Assert.Contains("HUD/Hints/Weapons.Text.text = Buy a weapon in the gun shop", o);
        // Opening the character panel sets timeScale to 0; closing it is logged as an analytics
        // click. The experience bar's fill of 0.125 is checked next to the "700/1400" label.
        Assert.Contains("UIType = character\nTime.timeScale = 0\nHUD/Points.Text.color = (0, 0, 0, 0)\nHUD/_charPanel/Exp.Text.text = 700/1400\n"
            + "HUD/_charPanel/ExpBar.Image.fillAmount = 0.125\nanalytics: click_button {button: close_char_panel}\nHUD/Profile.Image.color = (1, 1, 1, 0)", o);
        // The tail expects timeScale 1 twice and then 0 as the final print.
        Assert.EndsWith("activeSelf = False\nTime.timeScale = 1\nTime.timeScale = 1\nTime.timeScale = 0\n", o);
    }

    [Fact]
    public void CarryLiftsThrowsAndHoldsTheKitten()
    {
        string o = Run("carry.txt");
        Assert.Contains("_pickingState = holding", o);
        // The crate is checked at its hand position and then with its throw velocity.
        Assert.Contains("Crate.Transform.position = (0.3, 0.6, -0.3)\nCrate.Rigidbody.velocity = (21, 7, -0)", o);
        Assert.Contains("ObjectInHand = Kitten\nresult: 1\nKitten.Transform.position = (0.3, 1.2, -0.3)\nHero.GTAThirdPersonCharacter.currentWeapon = Fist(Clone)", o);
        // The assertions need not follow output order: this StartsWith checks the first line, even
        // though it comes after a Contains.
        Assert.StartsWith("Hero/LeftHand/Phone.Transform.position = (0.3, 1.2, 0.3)", o);
        Assert.Contains("currentWeapon = Fist(Clone)\nKitten/Body.Rigidbody.isKinematic = True", o);
        // Releasing the kitten clears ObjectInHand, returns result 0 and makes its body
        // non-kinematic again.
        Assert.EndsWith("ObjectInHand = null\nresult: 0\nKitten/Body.Rigidbody.isKinematic = False\nParcel.Transform.position = (8, 3.5, 8)\n"
            + "Sign.PickableObject.Offset = (0, 0.5, 0)\n", o);
    }
}
