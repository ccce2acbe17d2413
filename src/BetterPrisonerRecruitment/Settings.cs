/*
 * Declares the mod's options as an MCM global settings class: MCM builds the in-game menu from the
 * attributes and stores the values as JSON. The patches read these options through
 * GlobalSettings<Settings>.Instance at call time and keep the game's behavior when that instance
 * is null. Because no option requires a restart, a changed value takes effect on the next tick or
 * calculation that reads it.
 */
using MCM.Abstractions.Settings.Base.Global;
using MCM.Abstractions.Attributes;
using MCM.Abstractions.Attributes.v2;

namespace BetterPrisonerRecruitment
{
    internal sealed class Settings : AttributeGlobalSettings<Settings>
    {
        /// <summary>
        /// Id and FolderName identify these settings and where MCM stores them, and FormatType
        /// selects JSON.
        /// </summary>
        public override string Id => "BetterPrisonerRecruitment";

        public override string DisplayName => "Better Prisoner Recruitment";

        public override string FolderName => "BetterPrisonerRecruitment";

        public override string FormatType => "json";

        // Main Settings

        [SettingPropertyBool("Automatically recruit prisoners", RequireRestart = false, Order = 1, HintText = "Try to recruit prisoners every party tick.")]
        [SettingPropertyGroup("Main Settings", GroupOrder = 1)]
        public bool AutoRecruit { get; set; } = true;

        /// <summary>
        /// Gates the message that the auto-recruit postfix shows after recruiting at least one
        /// prisoner.
        /// </summary>
        [SettingPropertyBool("Show recruitment log", RequireRestart = false, Order = 2, HintText = "Whenever automatic recruitment happens, show a log message.")]
        [SettingPropertyGroup("Main Settings")]
        public bool RecruitmentLog { get; set; } = true;

        /// <summary>
        /// Off by default, so only the main party's conformity gain is scaled.
        /// </summary>
        [SettingPropertyBool("Enable conformity modifier for AI", RequireRestart = false, Order = 3, HintText = "Also enables the conformity modifier for the AI.")]
        [SettingPropertyGroup("Main Settings")]
        public bool ConformityModifierAIEnable { get; set; }

        /// <summary>
        /// Ranges from 0 to 100 and displays as a percentage, so 1 shows as 100%. A value of 0
        /// makes every scaled gain round to zero.
        /// </summary>
        [SettingPropertyFloatingInteger("Conformity Modifier for all prisoners", 0f, 100f, "#0%", RequireRestart = false, Order = 4, HintText = "Change the conformity gain multiplier of prisoners (vanilla is 1).")]
        [SettingPropertyGroup("Main Settings")]
        public float ConformityModifier { get; set; } = 1f;

        // Culture Settings

        [SettingPropertyBool("Enable different conformity for own culture prisoners", RequireRestart = false, Order = 1, HintText = "Own culture troops will use a different modifier for their conformity gains.")]
        [SettingPropertyGroup("Culture Settings", GroupOrder = 2)]
        public bool ConformityModifierSameCultureEnable { get; set; }

        /// <summary>
        /// Read only when ConformityModifierSameCultureEnable is on; otherwise same-culture
        /// prisoners use ConformityModifier.
        /// </summary>
        [SettingPropertyFloatingInteger("Conformity Modifier for own culture prisoners", 0f, 100f, "#0%", RequireRestart = false, Order = 2, HintText = "Change the conformity gain multiplier of own culture prisoners (vanilla is 1).")]
        [SettingPropertyGroup("Culture Settings")]
        public float ConformityModifierSameCulture { get; set; } = 1f;

        // Tier Settings

        [SettingPropertyBool("Enable Tier Recruitment", RequireRestart = false, Order = 1, HintText = "Limits the recruitment of prisoners based on their troop tiers.")]
        [SettingPropertyGroup("Tier Settings", GroupOrder = 3)]
        public bool TierMinMaxEnable { get; set; }

        /// <summary>
        /// Inclusive lower bound that IsCorrectTier checks only when TierMinMaxEnable is on. If it
        /// exceeds MaximumTier, no troop passes.
        /// </summary>
        [SettingPropertyInteger("Minimum Tier", 1, 10, "0", RequireRestart = false, Order = 2, HintText = "Minimum tier of prisoner troop to be recruited.")]
        [SettingPropertyGroup("Tier Settings")]
        public int MinimumTier { get; set; } = 1;

        /// <summary>
        /// Inclusive upper bound: with the default minimum of 1, the default of 7 admits tiers 1
        /// through 7.
        /// </summary>
        [SettingPropertyInteger("Maximum Tier", 1, 10, "0", RequireRestart = false, Order = 3, HintText = "Minimum tier of prisoner troop to be recruited.")]
        [SettingPropertyGroup("Tier Settings")]
        public int MaximumTier { get; set; } = 7;
    }
}
