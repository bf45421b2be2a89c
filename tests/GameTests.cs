/*
 * Plays the scenes end to end through the Play, Host and Engine helpers. Each test boots a scene
 * or jumps to a later phase, lets time pass, and clicks named objects or holds pointers and keys.
 * It then checks the shared singletons against what the UI shows. The waits are set against the
 * game's own delays, so any change to a fade, an animation or a drain rate shifts the moment at
 * which these assertions hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void TitleFadesInTheCandleAndSkipsToMainOnlyAfterTwoSeconds()
    {
        Play.Boot("Title");
        Light light = Host.Find("Candle").GetComponent<Light>();
        Candle candle = Host.Find("Candle").GetComponent<Candle>();
        Host.Wait(1f);
        // One second into the fade, the light is expected near 0.5 and the start prompt is not yet
        // shown; a Skip at this point leaves the title scene in place.
        Assert.InRange(light.intensity, 0.45f, 0.55f);
        Assert.Null(Host.Find("Click to start"));
        Play.Click("Skip");
        Assert.NotNull(Host.Find("Title"));

        Host.Wait(1.1f);
        Assert.NotNull(Host.Find("Click to start"));
        // At 2.1 seconds the prompt is up but the flicker script is still disabled; by 4.1 seconds
        // it is enabled.
        Assert.False(candle.enabled);
        Host.Wait(2f);
        Assert.True(candle.enabled);
        // Thirty single frames must give more than two distinct intensities, all within 0.1 of 2,
        // so the light flickers around a level instead of holding one value.
        HashSet<float> flicker = new HashSet<float>();
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame();
            flicker.Add(light.intensity);
        }
        Assert.True(flicker.Count > 2);
        Assert.All(flicker, i => Assert.InRange(i, 1.9f, 2.1f));

        Play.Click("Skip");
        Assert.Null(Host.Find("Title"));
        Assert.NotNull(Host.Find("GameManager"));
    }

    [Fact]
    public void DayStartsWithTheHudAndARandomPatientThenSkipOpensTheCheck()
    {
        Play.Boot("Main");
        Host.Wait(0.1f);
        GameStatusManager status = GameStatusManager.instance;
        // The literal becomes a float array, so the int gold, level, day and patient counts are
        // compared as floats next to HP.
        Assert.Equal(new[] { 100f, 100, 1, 1, 3 }, new[] { status.currentHp, status.currentGold, status.currentLv, status.currentDay, status.remainPatientToday });
        Assert.Equal(new[] { 1, 2, 3, 4 }, status.unlockedPatients);
        Assert.Equal(new[] { "100", "Lv 1", "Day 1", "3", "1" }, new[] { "Gold", "Lv", "Day", "RemainPatients", "OpeningLv" }.Select(Play.Text));
        Assert.Equal(1f, Play.Fill("HP"));

        Patient patient = Patient.instance;
        // The patient must come from the unlocked ids, have a positive comeWeight for its status,
        // and match the chosen disease's patientStats.
        Assert.Contains(patient.patientId, status.unlockedPatients);
        Assert.True(ConfigFileManager.instance.GetPatientInfo(patient.patientId, patient.currentStatus).comeWeight > 0);
        Assert.Equal((int)patient.currentStatus, ConfigFileManager.instance.GetDiseaseInfo(Disease.instance.diseaseId).patientStats);
        Assert.Equal(ConfigFileManager.instance.GetDialogueInfo(patient.dialogueStartId).dialogue, Play.Text("PatientSays"));

        // A Skip at 3.1 seconds does not yet open the check; one at 3.6 seconds does, hiding the
        // patient's line and showing the tools.
        Host.Wait(3f);
        Play.Click("Skip");
        Assert.NotNull(Host.Find("RemainPatients"));
        Assert.Null(Host.Find("Tool1"));
        Host.Wait(0.5f);
        Play.Click("Skip");
        Assert.Null(Host.Find("RemainPatients"));
        Assert.False(Host.Find("PatientSays").GetComponent<UnityEngine.UI.Text>().enabled);
        Assert.NotNull(Host.Find("Tool1"));
    }

    [Fact]
    public void EachToolWorksOnceAndTwoNarrowTheListThatSkipHandsOn()
    {
        Play.ToCheck();
        ConfigFileManager config = ConfigFileManager.instance;
        DiseaseCheckInfo ill = config.GetDiseaseCheckInfo(Disease.instance.diseaseId);
        List<DiseaseCheckInfo> rows = config.diseaseCheckConfig.diseaseCheckConfigs;

        Play.Click("Tool1");
        // The first tool costs 5 HP and keeps only the diseases whose Tool1 result equals the real
        // disease's.
        Assert.Equal(95f, GameStatusManager.instance.currentHp);
        List<DiseaseCheckInfo> first = rows.FindAll(d => d.Tool1 == ill.Tool1);
        Assert.Equal(first.Select(d => config.GetDiseaseInfo(d.diseaseID).diseaseName), Play.Listed("CheckList"));
        // A repeated tool costs nothing, and Skip after a single tool neither costs HP nor reaches
        // the magic phase.
        Play.Click("Tool1");
        Play.Click("Skip");
        Assert.Equal(95f, GameStatusManager.instance.currentHp);
        Assert.Null(Host.Find("Finish"));

        Play.Click("Tool3");
        // The real disease always survives both filters, because its own row matches itself.
        List<DiseaseCheckInfo> final = first.FindAll(d => d.Tool3 == ill.Tool3);
        string[] finalNames = final.Select(d => config.GetDiseaseInfo(d.diseaseID).diseaseName).ToArray();
        Assert.Equal(finalNames, Play.Listed("CheckList"));
        Assert.Contains(config.GetDiseaseInfo(Disease.instance.diseaseId).diseaseName, finalNames);
        // A third tool still costs 5 HP, bringing HP to 90, but leaves the list as the first two
        // tools made it.
        Play.Click("Tool2");
        Assert.Equal(90f, GameStatusManager.instance.currentHp);
        Assert.Equal(finalNames, Play.Listed("CheckList"));

        Play.Click("Skip");
        Assert.Null(Host.Find("Tool1"));
        // The candidates keep table order.
        Assert.Equal(final.Select(d => d.diseaseID), MagicManager.instance.candidateDiseaseList);
        Assert.Equal(finalNames, Play.Listed("DiseaseList"));
    }

    [Fact]
    public void HeldIngredientsMoveTheGaugesAndPlayTheirAnimationWhileHpDrains()
    {
        Play.Boot("Main");
        // Level 2 is set early so that Dust is offered and Frog is not.
        GameStatusManager.instance.currentLv = 2;
        Host.Wait(3.6f);
        Play.Click("Skip");
        Play.Click("Tool1");
        Play.Click("Tool2");
        Play.Click("Skip");
        MagicManager magic = MagicManager.instance;
        Assert.NotNull(Host.Find("Dust"));
        Assert.Null(Host.Find("Frog"));

        string name = Play.Listed("DiseaseList")[0];
        // Each hint fill shows a range's width out of 100; for example, xHeal_Down 20 and xHeal_Up
        // 45 give 0.25.
        DiseaseInfo hint = ConfigFileManager.instance.diseaseConfig.diseaseConfigs.Find(d => d.diseaseName == name);
        Play.Click(name);
        Assert.Equal((hint.xHeal_Up - hint.xHeal_Down) / 100f, Play.Fill("HealHintX"));
        Assert.Equal((hint.yCurse_Up - hint.yCurse_Down) / 100f, Play.Fill("CurseHintY"));

        float hp = GameStatusManager.instance.currentHp;
        Host.Pointer("Water", true, false);
        Host.Wait(2f);
        Assert.True(Host.Find("WaterDrop") != null);
        Assert.Equal(new[] { 0f, 100f }, new[] { magic.currentX, magic.currentY });
        Host.Pointer("Water", false, true);
        Assert.Null(Host.Find("WaterDrop"));

        // Holding Alpha1 for half a second moves x to about 25, and the arm keeps moving while the
        // key is held.
        Engine.KeyDown(KeyCode.Alpha1);
        Host.Wait(0.5f);
        Assert.InRange(magic.currentX, 24f, 26f);
        Vector3 armAt = Host.Find("CandleArm").transform.position;
        Host.Wait(0.3f);
        Assert.NotEqual(armAt, Host.Find("CandleArm").transform.position);
        Engine.KeyUp(KeyCode.Alpha1);
        Host.Wait(0.5f);
        Assert.Null(Host.Find("CandleArm"));
        float x = magic.currentX;

        Host.Pointer("Dust", true, false);
        Host.Wait(0.5f);
        Assert.Equal(x, magic.currentX);
        // Dust changes no gauge but spawns three or four particles in half a second.
        Assert.InRange(Engine.Objects.Count(o => o.name == "Particle(Clone)"), 3, 4);
        Host.Pointer("Dust", false, true);
        Host.Wait(3.1f);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Particle(Clone)");
        // HP drains about 6 per second: 2 + 0.5 + 0.3 + 0.5 + 0.5 + 3.1 = 6.9 seconds have passed
        // since the snapshot, inside the allowed 6.5 to 7.1.
        Assert.InRange(GameStatusManager.instance.currentHp, hp - 6 * 7.1f, hp - 6 * 6.5f);
        Assert.Equal(GameStatusManager.instance.currentHp / 100, Play.Fill("HP"));
    }

    [Fact]
    public void FinishSettlesAfterTheAnimationThenTheNextPatientComes()
    {
        Play.ToMagic();
        GameStatusManager status = GameStatusManager.instance;
        MagicManager.instance.currentMagicStatus = MagicManager.MagicStatus.Healded;
        Patient patient = Patient.instance;
        int id = patient.patientId;
        Patient.PatientStatus before = patient.currentStatus;
        // Integer division truncates; for example, healGold 30 with richness 150 gives 45.
        int gold = Disease.instance.healGold * patient.richness / 100;
        int exp = Disease.instance.healExp * patient.magicPower / 100;

        Play.Click("Finish");
        Assert.NotNull(Host.Find("EndAnimation"));
        Assert.Null(Host.Find("Finish"));
        // The rewards appear between 2.9 and 3.1 seconds after Finish.
        Host.Wait(2.9f);
        Assert.Null(Host.Find("GoldAward"));
        Host.Wait(0.2f);
        Assert.Equal(gold.ToString(), Play.Text("GoldAward"));
        Assert.Equal(exp.ToString(), Play.Text("ExpAward"));
        Assert.Equal(100 + gold, status.currentGold);
        // The test takes 10 EXP as the level 1 threshold.
        Assert.Equal(exp >= 10 ? 2 : 1, status.currentLv);
        GameStatusManager.PatientStatusInfo record = status.GetPatientStatusInfo(id);
        // The record keeps the status one step below the old one, the disease and day 1.
        Assert.Equal(new object[] { before - 1, Disease.instance.diseaseId, 1 }, new object[] { record.prvPostStatus, record.prvDiseaseId, record.appearDay });
        Assert.Equal(2, status.remainPatientToday);

        Host.Wait(2f);
        // The finish dialogue is the one configured for the patient's new status.
        Assert.Equal(ConfigFileManager.instance.GetPatientInfo(id, before - 1).dialogFinishID_Heal, patient.dialogueFinishId_Heal);
        Assert.Equal(ConfigFileManager.instance.GetDialogueInfo(patient.dialogueFinishId_Heal).dialogue, Play.Text("PatientSays"));
        Host.Wait(3.6f);
        Assert.Equal("2", Play.Text("RemainPatients"));
        Assert.NotEqual(id, Patient.instance.patientId);
        Play.Click("Skip");
        Play.Click("Tool1");
        Play.Click("Tool2");
        Play.Click("Skip");
        // The magic status is reset for the new patient.
        Assert.Equal(MagicManager.MagicStatus.Failed, MagicManager.instance.currentMagicStatus);
    }

    [Fact]
    public void NightTurnsGoldIntoHpAndANewDayFollows()
    {
        Play.ToMagic();
        GameStatusManager status = GameStatusManager.instance;
        status.remainPatientToday = 1;
        status.currentHp = 30;
        Play.Click("Finish");
        Host.Wait(3.1f);
        int gold = status.currentGold;
        Host.Wait(5.5f);
        Assert.Null(Host.Find("Day(Clone)"));
        Assert.Equal("- " + gold, Play.Text("LostGold"));
        // Night spends all gold at 0.4 HP each, capped at 100; for example, 150 gold from 30 HP
        // gives 90.
        Assert.Equal(Math.Min(100, 30 + gold * 0.4f), status.currentHp, 3);
        Assert.Equal(new[] { 0, 2, 3 }, new[] { status.currentGold, status.currentDay, status.remainPatientToday });

        Host.Wait(6.1f);
        Assert.Null(Host.Find("Night(Clone)"));
        Assert.Equal("Day 2", Play.Text("Day"));
        Assert.Equal("0", Play.Text("Gold"));
        Assert.Equal(ConfigFileManager.instance.GetDialogueInfo(Patient.instance.dialogueStartId).dialogue, Play.Text("PatientSays"));
        Host.Wait(3.5f);
        Play.Click("Skip");
        Assert.NotNull(Host.Find("Tool1"));
    }

    [Fact]
    public void HpRunningOutInTheMagicPhaseEndsTheGame()
    {
        Play.ToMagic();
        // At about 6 HP per second, 3 HP is gone within the second; HP must stop at 0 and no new
        // day may start.
        GameStatusManager.instance.currentHp = 3;
        Host.Wait(1f);
        Assert.Equal("Game Over", Play.Text("GameOver(Clone)"));
        Assert.Null(Host.Find("Day(Clone)"));
        Assert.Equal(0f, GameStatusManager.instance.currentHp);
    }
}
