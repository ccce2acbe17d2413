/*
 * Replaces the game's recruitability test with one that accepts a regular troop once its
 * accumulated prison-roster experience reaches the conformity the model requires.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.GameComponents;

namespace BetterPrisonerRecruitment.Patches
{
    [HarmonyPatch(typeof(DefaultPrisonerRecruitmentCalculationModel), "IsPrisonerRecruitable")]
    public class RecruitablePatch
    {
        /// <summary>
        /// Returning false makes Harmony skip the game's method, so the value the postfix returns
        /// becomes the result.
        /// </summary>
        public static bool Prefix()
        {
            return false;
        }

        public static bool Postfix(bool __result, DefaultPrisonerRecruitmentCalculationModel __instance, PartyBase party, CharacterObject character, out int conformityNeeded)
        {
            // Heroes and other non-regular characters are never recruitable and need zero
            // conformity.
            if (!character.IsRegular)
            {
                conformityNeeded = 0;
                return false;
            }
            int elementXp = party.MobileParty.PrisonRoster.GetElementXp(character);
            conformityNeeded = __instance.GetConformityNeededToRecruitPrisoner(character);
            return elementXp >= conformityNeeded;
        }
    }
}
