/*
 * Checks menu and scene-change scripts, small animated props, the TMP input validators and the
 * dropdown sample, each on bare GameObjects. Add<T> attaches one component to a new object, and
 * Engine.Set assigns fields by name. Every scene check advances at least one frame first, because
 * a requested load shows only after a frame.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        // Calls one button handler, advances a single frame and checks which scene became active.
        void Press(Action press, string scene)
        {
            press();
            Engine.Frame(Frame);
            Assert.Equal(scene, Scene);
        }
        Press(Add<SoloMode>().LoadScene, "SampleScene");
        Press(Add<MultiplayerLoader>().LoadScene, "MultiPlayerMode");
        Press(Add<SceneLoader3>().LoadScene, "AccueilParty");
        Press(Add<BackMm>().LoadScene, "MultiPlayerMode");
        Press(Add<BackChoice>().LoadScene, "AccueilParty");
        Press(Add<SceneLoader>().LoadScene, "Create Party");
        Press(Add<SceneLoader2>().LoadScene, "Join Party");
    }

    [Fact]
    public void ExitEndsTheRun()
    {
        // Time.time is still 0 after a five-second run, so no time passes once the quit is
        // requested.
        Add<Exit>().Exitgame();
        Engine.Run(5);
        Assert.True(Engine.Quit);
        Assert.Equal(0, Time.time);
    }

    [Fact]
    public void TransitionLoadsOnlyOnceEveryAnimationHasEnded()
    {
        var door = Add<Animator>("Door");
        var light = Add<Animator>("Light");
        var controller = Add<AnimationController>();
        controller.nouvelleScene = "Join Party";
        controller.objectAnimationPairs.Add(new AnimationController.ObjectAnimationPair { animator = door, animationName = "Open" });
        controller.objectAnimationPairs.Add(new AnimationController.ObjectAnimationPair { animator = light, animationName = "Glow" });
        // A single frame leaves both listed animators disabled before any click.
        Engine.Frame(Frame);
        Assert.False(door.enabled || light.enabled);

        controller.OnButtonClick();
        Assert.True(door.GetCurrentAnimatorStateInfo(0).IsName("Open"));
        // The light animator is disabled at 0.5 s, and at 1.2 s there is still no load. Once it is
        // re-enabled, 0.6 s more loads Join Party, so every listed animator holds the transition.
        Engine.Run(0.5f);
        light.enabled = false;
        Engine.Run(0.7f);
        Assert.NotEqual("Join Party", Scene);
        light.enabled = true;
        Engine.Run(0.6f);
        Assert.Equal("Join Party", Scene);
    }

    [Fact]
    public void SceneChangesAfterItsDelay()
    {
        var controller = Add<SceneChangeController>();
        controller.StartScene = "AccueilParty";
        // The scene is unchanged at 1.9 s and loaded by 2.1 s, which puts the delay near two
        // seconds.
        Engine.Run(1.9f);
        Assert.NotEqual("AccueilParty", Scene);
        Engine.Run(0.2f);
        Assert.Equal("AccueilParty", Scene);
    }

    [Fact]
    public void PropsAnimateAimAndExpire()
    {
        var zombie = Add<Animator>("Zombie");
        var animations = zombie.gameObject.AddComponent<AnimationsEnemy>();
        animations.animator = zombie;
        animations.PlayWalk();
        Assert.True(zombie.GetCurrentAnimatorStateInfo(0).IsName("Walk"));
        animations.PlayIdle();
        Assert.True(zombie.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
        animations.PlayAttack();
        Assert.True(zombie.GetCurrentAnimatorStateInfo(0).IsName("Attack"));

        var printer = Add<Animator>("Printer");
        printer.gameObject.AddComponent<PrinterAnimations>();
        var trap = Add<Animator>("Trap");
        var trappe = trap.gameObject.AddComponent<Trappe>();
        var aim = Add<LookAtCrosshair>("Gun");
        aim.viseur = new GameObject("Crosshair").transform;
        aim.viseur.position = new Vector3(-5, 0, 0);
        var mark = new GameObject("Head");
        mark.transform.position = new Vector3(0, 2, 0);
        // After one frame, the Surpris clone sits 0.5 above the head, turning (0,2,0) into
        // (0,2.5,0). It is gone once 1.12 s have passed in total.
        SurpriseMark.Instantiate(mark.transform, 1f, 0.5f, Vector3.one);
        Engine.Frame(Frame);
        Assert.False(trap.enabled);
        // The gun is at the origin and the crosshair at (-5,0,0), so it faces the normalized
        // direction (-1,0,0).
        Assert.Equal(new Vector3(-1, 0, 0), aim.transform.forward);
        Assert.Equal(new Vector3(0, 2.5f, 0), mark.transform.Find("Surpris(Clone)").position);

        // Animate enables the trap's animator, and after StopLoop a second Animate leaves it
        // disabled.
        trappe.Animate();
        Assert.True(trap.enabled);
        trappe.StopLoop();
        trappe.Animate();
        Assert.False(trap.enabled);
        aim.viseur.position = new Vector3(0, 0, 5);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(0, 0, 1), aim.transform.forward);
        Assert.Null(mark.transform.Find("Surpris(Clone)"));
        bool Printing() => new[] { "printer_spawn", "printer_bite", "printer_rotate" }.Any(printer.GetCurrentAnimatorStateInfo(0).IsName);
        // Time since creation: 0.02 + 1.1 + 8.8 = 9.92 s with no printer state, and 10.12 s with
        // one.
        Engine.Run(8.8f);
        Assert.False(Printing());
        Engine.Run(0.2f);
        Assert.True(Printing());
    }

    [Fact]
    public void ValidatorsKeepDigitsAndBuildPhoneNumbers()
    {
        string text = "";
        int pos = 0;
        var digits = new TMP_DigitValidator();
        // An accepted digit is returned and appended; 'x' returns char 0 and leaves the text "4".
        Assert.Equal('4', digits.Validate(ref text, ref pos, '4'));
        Assert.Equal((char)0, digits.Validate(ref text, ref pos, 'x'));
        Assert.Equal("4", text);

        text = "";
        var phone = new TMP_PhoneNumberValidator();
        foreach (char c in "1234567890")
        {
            phone.Validate(ref text, ref pos, c);
        }
        // Ten digits are formatted as "(123) 456-7890", and the caret ends at 14, the full length.
        // A dash is refused.
        Assert.Equal((char)0, phone.Validate(ref text, ref pos, '-'));
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal(14, pos);
    }

    [Fact]
    public void DropdownShowsBothValuesOrAskForASelection()
    {
        var sample = Add<DropdownSample>();
        var text = Add<TextMeshProUGUI>();
        var plain = Add<TMP_Dropdown>();
        var withPlaceholder = Add<TMP_Dropdown>();
        Engine.Set(sample, "text", text);
        Engine.Set(sample, "dropdownWithoutPlaceholder", plain);
        Engine.Set(sample, "dropdownWithPlaceholder", withPlaceholder);
        plain.value = 2;
        withPlaceholder.value = 1;
        sample.OnButtonClick();
        Assert.Equal("Selected values:\n2 - 1", text.text);
        // A value of -1 on the placeholder dropdown counts as no selection.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);
    }
}
