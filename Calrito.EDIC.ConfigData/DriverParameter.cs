/*
 * Base type for per-connection driver parameters. CreateInstance maps a host connection type to
 * the matching subclass. Each subclass then reads its record through LoadConnectionInfo and
 * exposes it generically through GetValueCount, GetValue and Status. The base supplies empty
 * defaults plus the name, type and load flags that subclass constructors and loaders set.
 */
using System;
using System.Timers ;
using static Calrito.EDIC.ConfigIF.edicconf7;

namespace Calrito.EDIC.ConfigData
{
    public class DriverParameter
    {
        public static DriverParameter CreateInstance(HostConType ConnectionType)
        {
            DriverParameter driverParameter = null;

            // Only the five listed connection types have a subclass; any other value,
            // EDIC_CON_NONE included, throws instead of returning null.
            switch (ConnectionType)
            {
                case HostConType.EDIC_CON_PCMCIA:
                    driverParameter = new DriverParsPCMCIA();
                    break;

                case HostConType.EDIC_CON_PCI:
                    driverParameter = new DriverParsPCI();
                    break;

                case HostConType.EDIC_CON_USB:
                    driverParameter = new DriverParsUSB();
                    break;

                case HostConType.EDIC_CON_BLUE_SPP:
                    driverParameter= new DriverParsBluetoothSPP();
                    break;

                case HostConType.EDIC_CON_NET_IP:
                    driverParameter = new DriverParsNetworkIP();
                    break;

                default:
                    throw new ArgumentException("Bad parameter for construction of a new connection", "ConnectionType");
            }

            return driverParameter;
        }

        /// <summary>
        /// The base loader loads nothing and reports false; subclasses replace it with a call into
        /// edicconf7.
        /// </summary>
        public virtual bool LoadConnectionInfo(EDIC Edic, IntPtr EdicInfo, uint ConnIndex)
        { return false; }

        /// <summary>
        /// A zero count with an empty GetValue lets generic callers iterate a base instance without
        /// special cases.
        /// </summary>
        public virtual uint GetValueCount()
        {
            return 0;
        }

        public virtual string GetValue(uint Index)
        {
            return "";
        }

        public virtual Status Status
        {
            // Unknown marks a status that was never loaded; the derived constructors start their
            // structures with the same value, all bits set.
            get { return Status.Unknown; }
        }

        public string ConnectionName
        {
            get { return connectionName_; }
        }

        public HostConType ConnectionType
        {
            get { return connectionType_; }
        }

        /// <summary>
        /// The readonly field is assigned in no constructor here, so this stays false unless a
        /// subclass overrides it, as DriverParsNetworkIP does.
        /// </summary>
        public virtual bool IsConfigurable
        {
			get{return isConfigurable;}
        }

        /// <summary>
        /// In the subclasses, an EC_OKAY load sets both flags, while an EC_EMPTY load sets IsLoaded
        /// but leaves IsInitialized false.
        /// </summary>
        public bool IsInitialized
        {
            get { return isInitialized_; }
        }

        public bool IsLoaded
        {
            get { return isLoaded_; }
        }

        public virtual string MainConnectionParams
        {
            get { return ""; }
        }

        protected HostConType connectionType_;
        protected readonly bool isConfigurable;
        protected string connectionName_ = "Unknown";
        protected bool isInitialized_ = false;
        protected bool isLoaded_ = false;
    };
}
