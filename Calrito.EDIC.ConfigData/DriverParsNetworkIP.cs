/*
 * Holds the network/IP driver parameters of one host connection. The constructor starts from an
 * unloaded record, and LoadConnectionInfo replaces it with data read through edicconf7.
 * GetValueCount and GetValue expose the record's public fields by reflection, in the order
 * GetFields returns them.
 */
using System;
using System.Timers ;
using System.Reflection;
using Calrito.EDIC.ConfigIF;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigData
{
    public class DriverParsNetworkIP : DriverParameter
    {
        public override bool IsConfigurable
        {
            get
            {
                return isConfigurable_;
            }
        }

        public override string MainConnectionParams
        {
            get
            {
                return String.Format("{0}", edp_.szTarget);
            }
        }

        public DriverParsNetworkIP()
		{
            // The record starts as "not loaded": status set to all bits, the value the base Status
            // reports as Unknown, and an empty target.
            edp_.isName = 0;
            edp_.status = UInt32.MaxValue;
            edp_.szTarget = "";

            connectionType_ = HostConType.EDIC_CON_NET_IP;
            connectionName_ = "Network / IP";
		}

        public bool IsName
        {
            // True for any nonzero isName; for example, 1 gives true and 0 gives false.
            get { return (UInt32.MinValue < edp_.isName); }
        }

        public string Target
        {
            get { return edp_.szTarget; }
        }

        public override bool LoadConnectionInfo(EDIC Edic, IntPtr EdicInfo, uint ConnectionIndex)
        {
			// A zero info handle is rejected before any interop call is made.
			if (EdicInfo.Equals(IntPtr.Zero) == true)
				throw new ArgumentException(
					"Couldn't load connection data without valid reference",
					"EdicInfo");

			if (0 > ConnectionIndex)
				throw new ArgumentException(
					"Couldn't load connection data without valid index",
					"ConnectionIndex");

			EdicDriverPars_net_ip edicDriverPars_net_ip = new EdicDriverPars_net_ip();
			
			try
			{
                edicDriverPars_net_ip = edicconf7.GetEdicDriverPars_net_ip(
					EdicInfo,
					ConnectionIndex);

				// An EC_OKAY status means the read succeeded, so the whole record is kept and the
				// connection counts as loaded and initialized.
				if (edicDriverPars_net_ip.status.Equals((UInt32)Status.EC_OKAY))
				{
					edp_ = edicDriverPars_net_ip;

					isLoaded_ = true;
					isInitialized_ = true;
				}
                else if (edicDriverPars_net_ip.status.Equals((UInt32)Status.EC_EMPTY))
                {
                    edp_ = new EdicDriverPars_net_ip();

                    edp_.status = edicDriverPars_net_ip.status;
                    edp_.szTarget = "";

                    isLoaded_ = true;
                    isInitialized_ = false;
                }
			}
			catch (Exception)
			{}

			// Any other status, or an exception from the interop call, leaves edp_ and both flags
			// as they were, so the result is whatever an earlier call left in isLoaded_.
			return isLoaded_;
        }

        public override uint GetValueCount()
        {
            // Counts the public fields of the record's type; GetValue accepts indexes from zero up
            // to one less than this count.
            return (uint)edp_.GetType().GetFields().Length;
        }

        public override string GetValue(uint Index)
        {
            // The index selects a field in GetFields order, and the field's value is converted
            // with ToString.
            return edp_.GetType().GetFields()[Index].GetValue(edp_).ToString();
        }

        public override Status Status
        {
            get { return edp_.Status; }
        }

        protected EdicDriverPars_net_ip edp_ = new EdicDriverPars_net_ip();

        protected readonly bool isConfigurable_ = true;
    };
}
