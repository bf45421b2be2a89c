/*
 * Tests the game rules by booting the Main scene through Play and then driving the singletons
 * directly. The areas covered are patient spawning from recorded history, heal and curse range
 * checks, ingredient engagement, result payouts, unlocks and experience levelling. Each test boots
 * afresh, and the assembly runs one test at a time because the engine state is global. Tests set
 * fields on Disease and MagicManager, or add entries to GameStatusManager, before calling the
 * method under test.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Boots Main and lets a tenth of a second pass; the tests then read Patient, Disease and the
    /// managers through their instance fields.
    /// </summary>
    static void StartDay()
    {
        Play.Boot("Main");
        Host.Wait(0.1f);
    }

    static void Record(int patientId, Patient.PatientStatus status, int diseaseId, int day)
    {
        GameStatusManager.instance.patientStatus.Add(new GameStatusManager.PatientStatusInfo
        {
            patientId = patientId, prvPostStatus = status, prvDiseaseId = diseaseId, appearDay = day
        });
    }

    /// <summary>
    /// A single MoveNext runs the spawn coroutine only up to its first yield, outside Unity's
    /// scheduler.
    /// </summary>
    static void Spawn()
    {
        PatientSpawner.instance.SpawnNewPatient().MoveNext();
    }

    [Fact]
    public void SpawnerSkipsPatientsSeenTodayOrDoneAndBringsBackTheRestWithTheirStatus()
    {
        StartDay();
        // Patient 1 was already seen on day 1, patient 2 is cured and patient 3 is dead, so ten
        // spawns in a row are expected to bring only patient 4.
        Record(1, Patient.PatientStatus.FeelBad, 101, 1);
        Record(2, Patient.PatientStatus.TotallyCured, 101, 0);
        Record(3, Patient.PatientStatus.Die, 101, 0);
        for (int i = 0; i < 10; i++)
        {
            Spawn();
            Assert.Equal(4, Patient.instance.patientId);
            Assert.Equal((int)Patient.instance.currentStatus, Disease.instance.patientStatus);
        }

        // With a FeelBad record on disease 201, the returning patient is expected to carry that
        // status and disease 203 rather than 201.
        Record(4, Patient.PatientStatus.FeelBad, 201, 0);
        Spawn();
        Assert.Equal(Patient.PatientStatus.FeelBad, Patient.instance.currentStatus);
        Assert.Equal(203, Disease.instance.diseaseId);

        GameStatusManager.instance.patientStatus[3].prvDiseaseId = 101;
        GameStatusManager.instance.patientStatus[3].prvPostStatus = Patient.PatientStatus.Uncomfortable;
        Spawn();
        Assert.Equal(Patient.PatientStatus.Uncomfortable, Patient.instance.currentStatus);
        Assert.Equal(3, Disease.instance.patientStatus);

        // Once every patient has appeared today, spawning is expected to end the day: no Day clone
        // remains and a Night clone is present.
        GameStatusManager.instance.patientStatus[3].appearDay = 1;
        Spawn();
        Host.Wait(0.1f);
        Assert.Null(Host.Find("Day(Clone)"));
        Assert.NotNull(Host.Find("Night(Clone)"));
    }

    /// <summary>
    /// A -1 bound marks an undefined axis. In the first row, x=45 lies inside heal 40..60 and the
    /// other heal axes are undefined, so the result is Healded. In the last row, x=70 falls in
    /// curse 50..100 and lights the label, but y=50 is outside 0..20, so the result is Failed.
    /// </summary>
    [Theory]
    [InlineData(45, 50, true, false, MagicManager.MagicStatus.Healded)]
    [InlineData(55, 10, false, true, MagicManager.MagicStatus.Cursed)]
    [InlineData(70, 50, false, true, MagicManager.MagicStatus.Failed)]
    public void LabelsLightOnAnyAxisInRangeAndTheStatusNeedsEveryDefinedAxis(float x, float y, bool healed, bool cursed, MagicManager.MagicStatus result)
    {
        StartDay();
        Disease d = Disease.instance;
        d.healX = new[] { 40, 60 };
        d.healY = new[] { -1, -1 };
        d.healZ = new[] { -1, -1 };
        d.curseX = new[] { 50, 100 };
        d.curseY = new[] { 0, 20 };
        d.curseZ = new[] { -1, 5 };
        MagicManager magic = MagicManager.instance;
        magic.currentX = x;
        magic.currentY = y;
        magic.currentZ = 50;
        magic.HealCurseChecking();
        Assert.Equal(healed, magic.healedLabel.gameObject.activeSelf);
        Assert.Equal(cursed, magic.cursedLabel.gameObject.activeSelf);
        Assert.Equal(result, magic.currentMagicStatus);
    }

    [Fact]
    public void ADiseaseWithoutCurseRangesHealsInItsHealRange()
    {
        StartDay();
        Disease d = Disease.instance;
        d.healX = new[] { 40, 60 };
        // Every curse axis is undefined, and currentY and currentZ are left as they were.
        d.healY = d.healZ = d.curseX = d.curseY = d.curseZ = new[] { -1, -1 };
        MagicManager.instance.currentX = 50;
        MagicManager.instance.HealCurseChecking();
        Assert.Equal(MagicManager.MagicStatus.Healded, MagicManager.instance.currentMagicStatus);
    }

    [Fact]
    public void OnlyTheEngagedIngredientActsAndOnlyInThePhase()
    {
        Play.ToMagic();
        MagicManager magic = MagicManager.instance;
        // The first flag presses and the second releases; Play.Click passes both.
        Host.Pointer("Candle", true, false);
        MagicButton candle = magic.occupiedButton;
        Assert.Equal(3001, candle.magicButtonIndex);
        // A full press and release on Water while Candle is held leaves Candle engaged, and the x
        // rate stays at 1.
        Host.Pointer("Water", true, false);
        Host.Pointer("Water", false, true);
        Assert.Same(candle, magic.occupiedButton);
        Assert.Equal(1f, magic.xUpdateUnit);
        Host.Pointer("Candle", false, true);
        Assert.Null(magic.occupiedButton);
        Assert.Equal(0f, magic.xUpdateUnit);

        // After Finish ends the phase, engaging is refused.
        Play.Click("Finish");
        Assert.False(magic.TryEngage(candle));
    }

    [Fact]
    public void CurseMovesThePatientUpAndPaysTheCurseFigures()
    {
        StartDay();
        Patient patient = Patient.instance;
        Patient.PatientStatus before = patient.currentStatus;
        DiseaseInfo disease = ConfigFileManager.instance.GetDiseaseInfo(Disease.instance.diseaseId);
        MagicManager.instance.currentMagicStatus = MagicManager.MagicStatus.Cursed;
        ResultManager.instance.Init();
        // Payouts scale by a percentage: for example, curseGold 40 at richness 50 gives 40*50/100
        // = 20.
        Assert.Equal((disease.curseGold * patient.richness / 100).ToString(), Play.Text("GoldAward"));
        Assert.Equal((disease.curseExp * patient.magicPower / 100).ToString(), Play.Text("ExpAward"));
        Assert.Equal(before + 1, patient.currentStatus);
        Assert.Equal(before + 1, GameStatusManager.instance.GetPatientStatusInfo(patient.patientId).prvPostStatus);
    }

    [Fact]
    public void FailurePaysExperienceOnlyAndKeepsTheStatus()
    {
        StartDay();
        Patient patient = Patient.instance;
        Patient.PatientStatus before = patient.currentStatus;
        MagicManager.instance.currentMagicStatus = MagicManager.MagicStatus.Failed;
        ResultManager.instance.Init();
        // A failure shows no gold text, pays only experience, and leaves gold at the 100 held
        // after booting.
        Assert.Equal("", Play.Text("GoldAward"));
        Assert.Equal((Disease.instance.failExp * patient.magicPower / 100).ToString(), Play.Text("ExpAward"));
        Assert.Equal(100, GameStatusManager.instance.currentGold);
        Assert.Equal(before, GameStatusManager.instance.GetPatientStatusInfo(patient.patientId).prvPostStatus);
    }

    [Fact]
    public void CuringTheFirstPatientUnlocksTheFifth()
    {
        StartDay();
        MagicManager.instance.currentMagicStatus = MagicManager.MagicStatus.Healded;
        // Curing patient 2 leaves the unlocked list as it was; only curing patient 1 adds patient
        // 5.
        Patient.instance.ResetWithInfo(ConfigFileManager.instance.GetPatientInfo(2, Patient.PatientStatus.FeelBetter));
        ResultManager.instance.Settlement();
        Assert.Equal(new[] { 1, 2, 3, 4 }, GameStatusManager.instance.unlockedPatients);
        Patient.instance.ResetWithInfo(ConfigFileManager.instance.GetPatientInfo(1, Patient.PatientStatus.FeelBetter));
        ResultManager.instance.Settlement();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, GameStatusManager.instance.unlockedPatients);
    }

    [Fact]
    public void ExperienceFillsTheBarAndLevelsUpAtTheNeededAmount()
    {
        StartDay();
        // A fill of 0.4 after 4 points puts the level 1 need at 10. Adding 7 reaches it, and the
        // test expects level 2 with 0 experience rather than 1 left over. The next 5 points fill
        // 0.25, a quarter of the level 2 need.
        DaytimeManager.instance.RefreshExpBar(4);
        Assert.Equal(0.4f, Play.Fill("EXP"));
        DaytimeManager.instance.RefreshExpBar(7);
        Assert.Equal(new[] { 2, 0 }, new[] { GameStatusManager.instance.currentLv, GameStatusManager.instance.currentExp });
        DaytimeManager.instance.RefreshExpBar(5);
        Assert.Equal(0.25f, Play.Fill("EXP"));
    }

    [Fact]
    public void IsSameOrSubclassOfMatchesTheTypeAndItsBases()
    {
        Component image = new GameObject("Picture").AddComponent<Image>();
        // Graphic is a base of Image and passes; Text is a sibling type and fails.
        Assert.True(image.IsSameOrSubclassOf<Image>());
        Assert.True(image.IsSameOrSubclassOf<Graphic>());
        Assert.False(image.IsSameOrSubclassOf<Text>());
    }
}
