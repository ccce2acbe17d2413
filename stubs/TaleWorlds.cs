// Plain stand-in for the game's engine (TaleWorlds.*): the members that the module and example use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad() { }
        protected internal virtual void OnBeforeInitialModuleScreenSetAsRoot() { }
    }
}

namespace TaleWorlds.Core
{
    public class InformationMessage
    {
        public InformationMessage(string information) => Information = information;
        public string Information { get; }
    }

    public static class InformationManager
    {
        /// <summary>
        /// Here the message goes to standard output; the game shows it in its on-screen message
        /// log.
        /// </summary>
        public static void DisplayMessage(InformationMessage message) => Console.WriteLine(message.Information);
    }
}

namespace TaleWorlds.Library
{
    public static class MBMath
    {
        public static int Round(float f) => (int)Math.Round(f);
    }
}

namespace TaleWorlds.CampaignSystem
{
    public class Campaign
    {
        public static Campaign Current { get; set; }
        public GameModels Models { get; } = new GameModels();
    }

    public class GameModels
    {
        public PrisonerRecruitmentCalculationModel PrisonerRecruitmentCalculationModel { get; set; }
    }

    public abstract class PrisonerRecruitmentCalculationModel
    {
        public abstract int GetConformityNeededToRecruitPrisoner(CharacterObject character);
        public abstract int GetConformityChangePerHour(PartyBase party, CharacterObject troopToBoost);
        public abstract bool IsPrisonerRecruitable(PartyBase party, CharacterObject character, out int conformityNeeded);
        public abstract int CalculateRecruitableNumber(PartyBase party, CharacterObject character);
    }

    public class CharacterObject
    {
        /// <summary>
        /// Tier and culture are plain settable values here; in the game tier follows from the
        /// character's level and culture is a culture object, not a string.
        /// </summary>
        public int Tier { get; set; }
        public bool IsRegular { get; set; } = true;
        public string Culture { get; set; }
    }

    public class PartyBase
    {
        public MobileParty MobileParty { get; set; }
        public string Culture { get; set; }
        public int PartySizeLimit { get; set; }
    }

    public class MobileParty
    {
        public MobileParty() => Party = new PartyBase { MobileParty = this };
        public static MobileParty MainParty { get; set; }
        public PartyBase Party { get; }
        public TroopRoster MemberRoster { get; } = new TroopRoster();
        public TroopRoster PrisonRoster { get; } = new TroopRoster();
    }

    public class TroopRoster
    {
        private class Element { public CharacterObject Character; public int Number, Xp; }

        private readonly List<Element> elements = new List<Element>();
        private Element Find(CharacterObject character) => elements.Find(e => e.Character == character);

        public int Count => elements.Count;
        public int TotalManCount => elements.Sum(e => e.Number);
        public CharacterObject GetCharacterAtIndex(int index) => elements[index].Character;
        public int GetElementNumber(CharacterObject character) => Find(character)?.Number ?? 0;
        public int GetElementXp(CharacterObject character) => Find(character)?.Xp ?? 0;
        public void AddXpToTroop(int xpAmount, CharacterObject character) => Find(character).Xp += xpAmount;

        public void AddToCounts(CharacterObject character, int count)
        {
            var element = Find(character);
            if (element is null)
            {
                elements.Add(element = new Element { Character = character });
            }
            if ((element.Number += count) <= 0)
            {
                elements.Remove(element);
            }
        }
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.GameComponents
{
    public class DefaultPrisonerRecruitmentCalculationModel : PrisonerRecruitmentCalculationModel
    {
        public override int GetConformityNeededToRecruitPrisoner(CharacterObject character) => 20 * character.Tier;

        /// <summary>
        /// A fixed 10 in this stub; the game's model does not return a constant.
        /// </summary>
        public override int GetConformityChangePerHour(PartyBase party, CharacterObject troopToBoost) => 10;

        public override bool IsPrisonerRecruitable(PartyBase party, CharacterObject character, out int conformityNeeded)
        {
            conformityNeeded = GetConformityNeededToRecruitPrisoner(character);
            return character.IsRegular && character.Tier <= 6 && party.MobileParty.PrisonRoster.GetElementXp(character) >= conformityNeeded;
        }

        public override int CalculateRecruitableNumber(PartyBase party, CharacterObject character)
            => Math.Min(party.MobileParty.PrisonRoster.GetElementXp(character) / GetConformityNeededToRecruitPrisoner(character), party.MobileParty.PrisonRoster.GetElementNumber(character));
    }
}

namespace TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors
{
    public class RecruitPrisonersCampaignBehavior
    {
        private static PrisonerRecruitmentCalculationModel Model => Campaign.Current.Models.PrisonerRecruitmentCalculationModel;

        public void HourlyTickParty(MobileParty mobileParty)
        {
            var roster = mobileParty.PrisonRoster;
            for (int i = 0; i < roster.Count; i++)
            {
                var character = roster.GetCharacterAtIndex(i);
                roster.AddXpToTroop(Model.GetConformityChangePerHour(mobileParty.Party, character), character);
            }
        }

        private bool IsPrisonerRecruitable(MobileParty mobileParty, CharacterObject character, out int conformityNeeded)
            => Model.IsPrisonerRecruitable(mobileParty.Party, character, out conformityNeeded);

        private void RecruitPrisonersAi(MobileParty mobileParty, CharacterObject character, int num, int conformityCost)
        {
            mobileParty.PrisonRoster.AddXpToTroop(-num * conformityCost, character);
            mobileParty.PrisonRoster.AddToCounts(character, -num);
            mobileParty.MemberRoster.AddToCounts(character, num);
        }
    }
}
