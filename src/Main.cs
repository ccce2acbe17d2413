/*
 * Entry point of the module. It applies every Harmony patch class in this assembly when the
 * submodule loads, and shows a load confirmation message before the initial menu screen appears.
 */
using System;
using HarmonyLib;
using TaleWorlds.MountAndBlade;

namespace BetterPrisonerRecruitment
{
    public class Main : MBSubModuleBase
    {
        protected override void OnSubModuleLoad()
        {
            base.OnSubModuleLoad();
            try
            {
                var harmony = new Harmony("com.evnovik.betterprisonerrecruitment");
                // PatchAll finds the [HarmonyPatch] classes in this assembly and applies their
                // prefixes and postfixes.
                harmony.PatchAll();
            }
            catch (Exception ex)
            {
                // Patch failures are shown in a Windows message box with the exception and inner
                // exception messages; the inner part is empty when there is no inner exception.
                var errorMessage = ex.Message;
                var matchInfo = ex.InnerException?.Message;

                System.Windows.Forms.MessageBox.Show("betterprisonerrecruitment Error patching:\n" + errorMessage + " \n\n" + matchInfo);
            }
        }
        protected override void OnBeforeInitialModuleScreenSetAsRoot()
        {
            base.OnBeforeInitialModuleScreenSetAsRoot();
            TaleWorlds.Core.InformationManager.DisplayMessage(new TaleWorlds.Core.InformationMessage("Better Prisoner Recruitment Loaded!"));
        }
    }
}
