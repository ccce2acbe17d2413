/*
 * Scales the hourly conformity gain computed by the game's recruitment model using the player's
 * multiplier. Prisoners sharing the party's culture can optionally use a separate multiplier.
 */
using HarmonyLib;
using MCM.Abstractions.Settings.Base.Global;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;
using TaleWorlds.Library;

namespace BetterPrisonerRecruitment.Patches
{
    [HarmonyPatch(typeof(DefaultPrisonerRecruitmentCalculationModel), "GetConformityChangePerHour")]
    public class ConformityPatch
    {
        public static int Postfix(int __result, PartyBase party, CharacterObject troopToBoost)
        {
            if (GlobalSettings<Settings>.Instance is null)
            {
                return __result;
            }

            // Parties other than the main party keep the unmodified value unless the AI option is
            // on.
            if (!GlobalSettings<Settings>.Instance.ConformityModifierAIEnable && party != MobileParty.MainParty.Party)
            {
                return __result;
            }

            if (GlobalSettings<Settings>.Instance.ConformityModifierSameCultureEnable && party.Culture == troopToBoost.Culture)
            {
                return MBMath.Round(__result * GlobalSettings<Settings>.Instance.ConformityModifierSameCulture);
            }

            // Example: a base gain of 10 with a modifier of 0.33 gives 3.3, which rounds to 3.
            return MBMath.Round(__result * GlobalSettings<Settings>.Instance.ConformityModifier);
        }
    }
}
