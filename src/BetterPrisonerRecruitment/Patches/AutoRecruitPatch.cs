/*
 * Automatically recruits eligible prisoners into the player's party after the game's own hourly
 * party tick runs. It goes through each regular troop type in the prison roster. For each one it
 * calls the behavior's private recruitability check through reflection and applies the optional
 * tier filter from the settings. It then caps the count by free party space and by the game's
 * recruitable number, and calls the behavior's AI recruitment routine. A running total drives an
 * optional on-screen log message.
 */
using HarmonyLib;
using TaleWorlds.CampaignSystem;
using TaleWorlds.CampaignSystem.SandBox.CampaignBehaviors;
using System;
using TaleWorlds.Core;
using MCM.Abstractions.Settings.Base.Global;

namespace BetterPrisonerRecruitment.Patches
{
    [HarmonyPatch(typeof(RecruitPrisonersCampaignBehavior), "HourlyTickParty")]
    public class AutoRecruitPrisonersPatch
    {
        /// <summary>
        /// Bounds are inclusive: with MinimumTier 1 and MaximumTier 7, a tier 7 troop passes and a
        /// tier 8 troop fails. If the settings are missing or the filter is off, every troop
        /// passes.
        /// </summary>
        private static bool IsCorrectTier(CharacterObject troop)
        {
            if (GlobalSettings<Settings>.Instance is null || !GlobalSettings<Settings>.Instance.TierMinMaxEnable)
            {
                return true;
            }

            return troop.Tier >= GlobalSettings<Settings>.Instance.MinimumTier && troop.Tier <= GlobalSettings<Settings>.Instance.MaximumTier;
        }

        /// <summary>
        /// Harmony postfix that returns at once unless the settings exist, AutoRecruit is on and
        /// the ticking party is the main party.
        /// </summary>
        public static void Postfix(RecruitPrisonersCampaignBehavior __instance, MobileParty mobileParty)
        {
            if (GlobalSettings<Settings>.Instance is null || !GlobalSettings<Settings>.Instance.AutoRecruit || mobileParty != MobileParty.MainParty)
            {
                return;
            }

            var totalRecruited = 0;
            for (int i = 0; i < mobileParty.PrisonRoster.Count; i++)
            {
                var characterAtIndex = mobileParty.PrisonRoster.GetCharacterAtIndex(i);
                if (characterAtIndex.IsRegular)
                {
                    var recruitableNumber = Campaign.Current.Models.PrisonerRecruitmentCalculationModel.CalculateRecruitableNumber(mobileParty.Party, characterAtIndex);
                    // The third slot is the by-ref conformity argument, and this same array goes
                    // to the reflected call so that invokeParams[2] can be forwarded to
                    // RecruitPrisonersAi below.
                    var invokeParams = new object[] { mobileParty, characterAtIndex, 0 };
                    var paramTypes = new Type[] { typeof(MobileParty), typeof(CharacterObject), typeof(int).MakeByRefType() };

                    if (ReflectUtils.Run<bool>("IsPrisonerRecruitable", __instance, invokeParams, paramTypes) && IsCorrectTier(characterAtIndex))
                    {
                        var freeParty = mobileParty.Party.PartySizeLimit - mobileParty.MemberRoster.TotalManCount;
                        // Example: a limit of 100 with 95 members leaves 5 free, and 8 recruitable
                        // is capped to 5. With 3 prisoners of this type, toRecruit becomes 3. A
                        // full or overfull party gives 0.
                        var canJoin = (freeParty > 0 ? (freeParty > recruitableNumber ? recruitableNumber : freeParty) : 0);
                        var toRecruit = Math.Min(canJoin, mobileParty.PrisonRoster.GetElementNumber(characterAtIndex));

                        if (toRecruit > 0)
                        {
                            totalRecruited += toRecruit;
                            ReflectUtils.Run("RecruitPrisonersAi", __instance, new object[] { mobileParty, characterAtIndex, toRecruit, invokeParams[2] });
                        }
                    }
                }
            }

            if (GlobalSettings<Settings>.Instance is not null && GlobalSettings<Settings>.Instance.RecruitmentLog && totalRecruited > 0)
            {
                InformationManager.DisplayMessage(new InformationMessage($"Recruited {totalRecruited} prisoner(s)."));
            }
        }
    }
}
