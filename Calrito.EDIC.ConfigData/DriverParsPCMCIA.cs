/*
 * Holds the PCMCIA driver parameters (IRQ, memory base and size) of one host connection. It
 * follows the same load pattern as the network variant: the constructor zeroes the fields and
 * marks the status unloaded, LoadConnectionInfo replaces the record with data read through
 * edicconf7, and reflection over its public fields feeds GetValueCount and GetValue.
 */
using System;
using System.Timers ;
using System.Reflection;
using Calrito.EDIC.ConfigIF;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigData
{
    public class DriverParsPCMCIA : DriverParameter
    {
        public override string MainConnectionParams
        {
            get
            {
                // A fixed hint instead of a summary, because the values are only listed field by
                // field through GetValue.
                return "see details";
            }
        }

        public DriverParsPCMCIA()
        {
            edp_.irq = UInt32.MinValue;
            edp_.memBase = UInt32.MinValue;
            edp_.memSize = UInt32.MinValue;
            // The all-bits status matches the unloaded marker used by the other driver records.
            edp_.status = UInt32.MaxValue;

            connectionType_ = HostConType.EDIC_CON_PCMCIA;
            connectionName_ = "PCMCIA";
		}

        public uint IRQ
        {
            get { return edp_.irq; }
        }

        public uint MemBase
        {
            get { return edp_.memBase; }
        }

        public uint MemSize
        {
            get { return edp_.memSize; }
        }

        public override bool LoadConnectionInfo(EDIC Edic, IntPtr EdicInfo, uint ConnectionIndex)
        {
			if (EdicInfo.Equals(IntPtr.Zero) == true)
				throw new ArgumentException(
					"Couldn't load connection data without valid reference",
					"EdicInfo");

			if (0 > ConnectionIndex)
				throw new ArgumentException(
					"Couldn't load connection data without valid index",
					"ConnectionIndex");

			EdicDriverPars_pcmcia edicDriverPars_pcmcia = new EdicDriverPars_pcmcia();
			
			try
			{
				edicDriverPars_pcmcia = edicconf7.GetEdicDriverPars_pcmcia(
					EdicInfo,
					ConnectionIndex);

				// An EC_OKAY status copies the record and marks it both loaded and initialized.
				if (edicDriverPars_pcmcia.status.Equals((UInt32)Status.EC_OKAY))
				{
					edp_ = edicDriverPars_pcmcia;

					isLoaded_ = true;
					isInitialized_ = true;
				}
                else if (edicDriverPars_pcmcia.status.Equals((UInt32)Status.EC_EMPTY))
                {
                    edp_ = new EdicDriverPars_pcmcia();

                    edp_.status = edicDriverPars_pcmcia.status;

                    isLoaded_ = true;
                    isInitialized_ = false;

                }
			}
			catch (Exception)
			{}

			// Other statuses, or an exception from the interop call, leave edp_ and the flags
			// unchanged, so an earlier result is returned again.
			return isLoaded_;
        }

        public override uint GetValueCount()
        {
            return (uint)edp_.GetType().GetFields().Length; 
        }

        public override string GetValue(uint Index)
        {
            // Index must be below GetValueCount, and fields are read in GetFields order.
            return edp_.GetType().GetFields()[Index].GetValue(edp_).ToString();
        }

        public override Status Status
        {
            get { return edp_.Status; }
        }

        protected EdicDriverPars_pcmcia edp_ = new EdicDriverPars_pcmcia();
    };
}
