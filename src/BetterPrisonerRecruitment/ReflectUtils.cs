using System;
using HarmonyLib;

namespace BetterPrisonerRecruitment
{
    // Calls a private instance method by name; an out argument's value comes back in args.
    internal static class ReflectUtils
    {
        public static T Run<T>(string name, object instance, object[] args, Type[] paramTypes = null)
        {
            // paramTypes tells overloads apart; the result is cast to T, so a wrong T throws here.
            return (T)AccessTools.Method(instance.GetType(), name, paramTypes).Invoke(instance, args);
        }

        public static void Run(string name, object instance, object[] args)
        {
            Run<object>(name, instance, args);
        }
    }
}
