/*
 * Tests the module's patches against the stub game with xUnit. The static Load runs once: it saves
 * a settings file with ConformityModifier 2 and MaximumTier 5, sends console output into Log, runs
 * the module's two load hooks and installs a campaign using the shared Model. It returns the
 * settings as JSON, which each test's constructor pours back into the single Settings.Instance, so
 * a setting one test changes does not reach the next. Every test also gets fresh main and ai
 * parties, with main registered as MobileParty.MainParty.
 */
using System;
using System.IO;
using System.Linq;
using BetterPrisonerRecruitment;
using HarmonyLib;
using Newtonsoft.Json;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;
using TaleWorlds.MountAndBlade;
using Xunit;

public class ModuleTests
{
    private static readonly StringWriter Log = new StringWriter();
    private static readonly PrisonerRecruitmentCalculationModel Model = new DefaultPrisonerRecruitmentCalculationModel();
    /// <summary>
    /// Declared after Log and Model because static initializers run in textual order and Load uses
    /// both.
    /// </summary>
    private static readonly string Loaded = Load();

    private readonly Settings settings = Settings.Instance;
    private readonly RecruitPrisonersCampaignBehavior behavior = new RecruitPrisonersCampaignBehavior();
    private readonly MobileParty main = MobileParty.MainParty = new MobileParty { Party = { Culture = "Vlandia", PartySizeLimit = 100 } };
    private readonly MobileParty ai = new MobileParty { Party = { PartySizeLimit = 100 } };

    public ModuleTests() => JsonConvert.PopulateObject(Loaded, settings);

    private static string Load()
    {
        var folder = Directory.CreateDirectory("ModSettings/BetterPrisonerRecruitment").FullName;
        File.WriteAllText(folder + "/BetterPrisonerRecruitment.json", "{\"ConformityModifier\": 2, \"MaximumTier\": 5}");
        // DisplayMessage writes to the console, so the module's messages land in Log; Log is never
        // cleared, so text checks match messages from any earlier test too.
        Console.SetOut(Log);
        MBSubModuleBase module = new Main();
        module.OnSubModuleLoad();
        module.OnBeforeInitialModuleScreenSetAsRoot();
        Campaign.Current = new Campaign { Models = { PrisonerRecruitmentCalculationModel = Model } };
        return JsonConvert.SerializeObject(Settings.Instance);
    }

    /// <summary>
    /// Conformity is kept as the prisoner stack's xp; the troop object is new, so it never merges
    /// with an earlier stack.
    /// </summary>
    private static CharacterObject Prisoner(MobileParty party, int tier, int count, int conformity)
    {
        var troop = new CharacterObject { Tier = tier };
        party.PrisonRoster.AddToCounts(troop, count);
        party.PrisonRoster.AddXpToTroop(conformity, troop);
        return troop;
    }

    [Fact]
    public void LoadPatchesAndSaysSo()
    {
        Assert.Equal(3, new Harmony("com.evnovik.betterprisonerrecruitment").GetPatchedMethods().Count());
        Assert.Contains("Better Prisoner Recruitment Loaded!", Log.ToString());
    }

    [Fact]
    public void AutoRecruitTakesWhatConformityPaysFor()
    {
        // Tier 1 needs 20 each, the hour gives 20: 60 pays for 3 of 5.
        var troop = Prisoner(main, 1, 5, 40);
        behavior.HourlyTickParty(main);
        Assert.Equal(3, main.MemberRoster.GetElementNumber(troop));
        Assert.Contains("Recruited 3 prisoner(s).", Log.ToString());
    }

    [Fact]
    public void AutoRecruitKeepsToRoomTierBoundsAndSwitch()
    {
        main.Party.PartySizeLimit = 2;
        var troop = Prisoner(main, 6, 5, 1000);
        behavior.HourlyTickParty(main);
        Assert.Equal(2, main.MemberRoster.GetElementNumber(troop));

        main.Party.PartySizeLimit = 100;
        settings.TierMinMaxEnable = true;
        settings.MinimumTier = 2;
        // Each stack pays for one of its two; the saved maximum is 5.
        var troops = new[] { 1, 2, 5, 6 }.Select(tier => Prisoner(main, tier, 2, 20 * tier)).ToArray();
        behavior.HourlyTickParty(main);
        // Tier 1 is below the minimum of 2 and tier 6 above the saved maximum of 5.
        Assert.Equal(new[] { 0, 1, 1, 0 }, troops.Select(main.MemberRoster.GetElementNumber));

        Prisoner(ai, 3, 5, 1000);
        // The AI party is ticked while AutoRecruit is still on, yet the sum below expects it to
        // recruit nobody.
        behavior.HourlyTickParty(ai);
        settings.AutoRecruit = false;
        troop = Prisoner(main, 3, 5, 1000);
        behavior.HourlyTickParty(main);
        Assert.Equal(0, ai.MemberRoster.TotalManCount + main.MemberRoster.GetElementNumber(troop));
    }

    [Fact]
    public void SavedConformityModifierByCultureAndParty()
    {
        var vlandian = new CharacterObject { Culture = "Vlandia" };
        // The model gives 10 an hour; the saved modifier 2 doubles it for the main party only,
        // until the AI switch is set.
        Assert.Equal(20, Model.GetConformityChangePerHour(main.Party, vlandian));
        Assert.Equal(10, Model.GetConformityChangePerHour(ai.Party, vlandian));
        settings.ConformityModifierSameCultureEnable = true;
        settings.ConformityModifierSameCulture = 3;
        // The same-culture modifier replaces the general one: 10 × 3 = 30, not 60.
        Assert.Equal(30, Model.GetConformityChangePerHour(main.Party, vlandian));
        settings.ConformityModifierAIEnable = true;
        Assert.Equal(20, Model.GetConformityChangePerHour(ai.Party, vlandian));
    }

    [Fact]
    public void RecruitableWhateverTheTierButNeverAHero()
    {
        // Tier 7 is past the model's cap of 6 and still counts; 140 is exactly 20 × 7.
        Assert.True(Model.IsPrisonerRecruitable(main.Party, Prisoner(main, 7, 1, 140), out var needed));
        Assert.False(Model.IsPrisonerRecruitable(main.Party, Prisoner(main, 3, 1, 59), out needed));
        Assert.Equal(60, needed);
        // A hero is refused and reports 0 needed, where the model alone would report 20 × 3 = 60.
        Assert.False(Model.IsPrisonerRecruitable(main.Party, new CharacterObject { Tier = 3, IsRegular = false }, out needed));
        Assert.Equal(0, needed);
    }
}
