/*
 * Holds the state of one activation as a mutable set of fields, each exposed through a plain
 * get/set property with no validation, so callers must keep the values consistent themselves.
 */
using System;

namespace Activation.Core
{
    public class ActivationData
    {
        /// <summary>
        /// Stored as a byte, not a bool, so any value from 0 to 255 can be assigned without a range
        /// check.
        /// </summary>
        private byte mActivated;
        private int mDurationDays;
        private byte mLicenseType;
        private DateTime mActivationDate;
        /// <summary>
        /// Both dates stay DateTime.MinValue until set, and nothing here ties this date to
        /// ActivationDate plus DurationDays.
        /// </summary>
        private DateTime mFinalizationDate;
        private Guid mActivationCode;
        /// <summary>
        /// Starts null, unlike mProblem, so readers should check for null.
        /// </summary>
        private string mActivationDataValues;
        /// <summary>
        /// Starts as an empty string, so Problem returns a non-null value unless a caller assigns
        /// null.
        /// </summary>
        private string mProblem = string.Empty;
        private bool mTrialLicense;

        public byte Activated
        {
            get { return mActivated; }
            set { mActivated = value; }
        }

        public int DurationDays
        {
            get { return mDurationDays; }
            set { mDurationDays = value; }
        }

        public byte LicenseType
        {
            get { return mLicenseType; }
            set { mLicenseType = value; }
        }

        public DateTime ActivationDate
        {
            get { return mActivationDate; }
            set { mActivationDate = value; }
        }

        public DateTime FinalizationDate
        {
            get { return mFinalizationDate; }
            set { mFinalizationDate = value; }
        }

        public Guid ActivationCode
        {
            get { return mActivationCode; }
            set { mActivationCode = value; }
        }

        public string ActivationDataValues
        {
            get { return mActivationDataValues; }
            set { mActivationDataValues = value; }
        }


        public string Problem
        {
            get { return mProblem; }
            set { mProblem = value; }
        }

        public bool TrialLicense
        {
            get { return mTrialLicense; }
            set { mTrialLicense = value; }
        }


    }
}
