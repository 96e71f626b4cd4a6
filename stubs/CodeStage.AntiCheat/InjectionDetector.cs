// Stand-in for CodeStage.AntiCheat.Detectors.InjectionDetector: keeps the callback while detecting; no injection is ever found here.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public static class InjectionDetector
    {
        public static Action Callback { get; private set; }

        public static void StartDetection(Action callback) => Callback = callback;

        public static void StopDetection() => Callback = null;
    }
}
