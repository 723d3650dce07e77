/*
 * Carries the license from a successful registration to handlers of
 * RegistrationSuccessfulEventHandler. The license is set once in the constructor and only read
 * after that.
 */
using System;
using System.Windows.Forms;
using Ixbeto.MPMM.Config;

namespace Ixbeto.MPMM.UI
{
    public delegate void RegistrationSuccessfulEventHandler(object sender, RegistrationEventArgs e);
    public class RegistrationEventArgs : EventArgs
    {
        private Xheo.Licensing.ExtendedLicense _license;
        public RegistrationEventArgs(Xheo.Licensing.ExtendedLicense license) { _license = license; }
        public Xheo.Licensing.ExtendedLicense License { get { return _license; } }
    }
}
