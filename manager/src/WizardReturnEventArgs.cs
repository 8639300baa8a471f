/*
 * Carries a wizard's outcome and its collected data to the WizardReturn handler; both are set once
 * in the constructor and only read afterwards.
 */
using System;

namespace manager
{
    public class WizardReturnEventArgs : EventArgs
    {
        private WizardResult result;
        private WizardData data;

        public WizardReturnEventArgs(WizardResult result, WizardData data)
        {
            this.result = result;
            this.data = data;
        }

        public WizardResult Result { get { return result; } }
        public WizardData Data { get { return data; } }
    }
}
