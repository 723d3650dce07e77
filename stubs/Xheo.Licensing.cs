// Stand-in for the Xheo.Licensing library (not served by any registry). The provider finds no
// licence and refuses; only a test or a try may hand one in through TestLicense. The registration
// form stands for the vendor's registration server and always refuses.
using System;
using System.ComponentModel;

namespace Xheo.Licensing
{
    public class ExtendedLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Null by default. Only a test's or a try's own call sets it.
        /// </summary>
        public static ExtendedLicense TestLicense = null;

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (TestLicense != null)
                return TestLicense;
            if (allowExceptions)
                throw new LicenseException(type, instance, "No valid license could be found for " + type.FullName + ".");
            return null;
        }
    }

    public class ExtendedLicense : License
    {
        private bool _isTrial;
        private string _serialNumber;
        private string _user;
        private string _organization;

        public ExtendedLicense(bool isTrial, string serialNumber, string user, string organization)
        {
            _isTrial = isTrial;
            _serialNumber = serialNumber;
            _user = user;
            _organization = organization;
        }

        public bool IsTrial
        {
            get { return _isTrial; }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
        }

        public string User
        {
            get { return _user; }
        }

        public string Organization
        {
            get { return _organization; }
        }

        public override string LicenseKey
        {
            get { return _serialNumber; }
        }

        /// <summary>
        /// Stands for the vendor's registration server, which cannot be reached: always refuses.
        /// </summary>
        public bool ShowRegistrationForm()
        {
            return false;
        }

        public override void Dispose()
        {
        }
    }
}
