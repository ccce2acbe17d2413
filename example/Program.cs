// Plays the game's part: loads the module that SubModule.xml names and runs a small campaign.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;
using TaleWorlds.MountAndBlade;

var dir = AppDomain.CurrentDomain.BaseDirectory;
// Only the first SubModule element of the SubModule.xml beside the executable is read; First
// throws if there is none.
var subModule = XDocument.Load(Path.Combine(dir, "SubModule.xml")).Descendants("SubModule").First();
string Value(string name) => subModule.Element(name).Attribute("value").Value;
// Loads the assembly named by DLLName and creates the class named by SubModuleClassType, by full
// type name, through its parameterless constructor.
var module = (MBSubModuleBase)Assembly.LoadFrom(Path.Combine(dir, Value("DLLName"))).CreateInstance(Value("SubModuleClassType"));
// The load hook runs before the main-screen hook, the order the game uses.
module.OnSubModuleLoad();
module.OnBeforeInitialModuleScreenSetAsRoot();

// Set before any tick, since the behavior reads its model through Campaign.Current.
Campaign.Current = new Campaign { Models = { PrisonerRecruitmentCalculationModel = new DefaultPrisonerRecruitmentCalculationModel() } };
var main = MobileParty.MainParty = new MobileParty { Party = { Culture = "Vlandia", PartySizeLimit = 20 } };
var ai = new MobileParty { Party = { Culture = "Sturgia" } };
Add(main.MemberRoster, 1, "Vlandia", 10);
Add(main.PrisonRoster, 1, "Looters", 6);
Add(main.PrisonRoster, 2, "Vlandia", 4);
Add(main.PrisonRoster, 3, "Sturgia", 3);
// A non-regular prisoner, which the default model never finds recruitable.
main.PrisonRoster.AddToCounts(new CharacterObject { Tier = 5, IsRegular = false, Culture = "Vlandia" }, 1);
Add(ai.PrisonRoster, 1, "Vlandia", 5);

var behavior = new RecruitPrisonersCampaignBehavior();
// Each hour adds the model's conformity to every prisoner stack of both parties.
for (int hour = 0; hour < 24; hour++)
{
    behavior.HourlyTickParty(main);
    behavior.HourlyTickParty(ai);
}

foreach (var (title, roster) in new[] { ("Main party", main.MemberRoster), ("Its prisoners", main.PrisonRoster), ("AI party's prisoners", ai.PrisonRoster) })
{
    Console.WriteLine(title + ":");
    for (int i = 0; i < roster.Count; i++)
    {
        var c = roster.GetCharacterAtIndex(i);
        Console.WriteLine($"  {roster.GetElementNumber(c)} x tier {c.Tier} {c.Culture} {(c.IsRegular ? "troop" : "hero")}, conformity {roster.GetElementXp(c)}");
    }
}

// Each call makes a new CharacterObject, and rosters match by reference, so stacks never merge.
static void Add(TroopRoster roster, int tier, string culture, int count)
{
    roster.AddToCounts(new CharacterObject { Tier = tier, Culture = culture }, count);
}
