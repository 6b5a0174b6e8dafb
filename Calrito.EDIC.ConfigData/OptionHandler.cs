using System;
using System.Collections.Generic;

namespace Calrito.EDIC.ConfigData
{
    using Calrito.EDIC.ConfigIF;

    using Microsoft.Win32;

    /// <summary>
    /// Provides a settings interface to registry settings. 
    /// </summary>
    public class OptionHandler
    {
        /// <summary>
        /// Picks all EdicTypes that are marked to be shown in the registry
        /// </summary>
        protected static List<edicconf7.EdicType> supportedDevices_ = new List<edicconf7.EdicType>();
        /// <summary>
        /// Supporting Internal EdicType field in .NET speak
        /// </summary>
        protected static Dictionary<string, edicconf7.EdicType> availableDeviceTypes_ = null;
        /// <summary>
        /// The registry key for options and settings
        /// </summary>
        protected static RegistryKey optionsBaseKey_ = null;
        /// <summary>
        /// Flag
        /// </summary>
        public static bool initialized_ = false;

        #region Properties

        /// <summary>
        /// Returns the available devicetypes of the SDK
        /// </summary>
        internal static Dictionary<string, edicconf7.EdicType> AvailableDeviceTypes
        {
            // The map is built lazily on first use and then reused; it is not locked, so
            // concurrent first calls could build it twice.
            get
            {
                if (null == availableDeviceTypes_)
                {
                    edicconf7.EdicType[] BuiltDevicesArray =
                        (edicconf7.EdicType[])Enum.GetValues(typeof(edicconf7.EdicType));

                    availableDeviceTypes_ = new Dictionary<string, edicconf7.EdicType>(StringComparer.OrdinalIgnoreCase);
                    foreach (
                        edicconf7.EdicType EdicDev in BuiltDevicesArray)
                    {

                        // Keys are the enum member names, matched regardless of case as registry
                        // key names are. An enum with two names for one value still
                        // yields one key per name, because GetValues returns each value once.
                        availableDeviceTypes_.Add(Enum.GetName(typeof(edicconf7.EdicType), EdicDev), EdicDev );

                    }

                }
                return availableDeviceTypes_;
            }
        }

        /// <summary>
        /// A copy is returned so that callers cannot change the shared static list.
        /// </summary>
        public static List<edicconf7.EdicType> SupportedDeviceTypes
        {
            get 
            {
                // If Init fails, initialized_ stays false and every later access tries the
                // registry again; the list may then be empty or hold only part of the entries.
                if ( !initialized_ )
                    OptionHandler.Init();

                return new List<edicconf7.EdicType>( supportedDevices_ );
            }
        }

        #endregion
        #region Constructors

        public OptionHandler()
        {
            if (!initialized_)
                Init();

        }
        #endregion

        /// <summary>
        /// Initializes the registry sub key access pointer.
        /// </summary>
        /// <returns>Initialization status.</returns>
		public static Boolean Init()
        {
            // A missing product key makes optionsBaseKey_ null, so GetSubKeyNames throws; this is
            // caught below and Init returns false.
            try
            {
                // Open the product registry key
                using (optionsBaseKey_ = Registry.LocalMachine.OpenSubKey(@"Software\Calrito\EDICDriver\Product", false))
                {
                    //
                    // each productname ...
                    //

                    supportedDevices_.Clear();
                    // The list was already cleared, so a failure part way through leaves only the
                    // entries read so far.
                    String[] ProductNames = optionsBaseKey_.GetSubKeyNames();
                    foreach (String ProductName in ProductNames)
                    {

                        using (RegistryKey ProductBaseKey = optionsBaseKey_.OpenSubKey(ProductName, false))
                        {
                            //
                            // each device type of the product...
                            //
                            String[] DeviceTypeNames = ProductBaseKey.GetSubKeyNames();
                            foreach (String DeviceTypeName in DeviceTypeNames)
                            {
                                // Subkeys whose names are not EdicType member names are
                                // ignored.
                                if (AvailableDeviceTypes.ContainsKey(DeviceTypeName))
                                {

                                    using (RegistryKey DeviceTypeKey = ProductBaseKey.OpenSubKey(DeviceTypeName, false))
                                    {

                                        String KeyName = "show";
                                        // A device type key without the "show" value is not shown, as
                                        // GetValueKind would throw IOException for it and abort the scan.
                                        if (null != DeviceTypeKey.GetValue(KeyName)
                                            && DeviceTypeKey.GetValueKind(KeyName).Equals(RegistryValueKind.DWord))
                                        {
                                            Object Content = DeviceTypeKey.GetValue(KeyName, 0);

                                            // Any DWORD value greater than 0 shows the device; 0
                                            // or a negative value as Int32 hides it.
                                            if ((null != Content) && (0 < (Int32)Content))
                                            {
                                                // The same device type may appear under several
                                                // products; it is added only once.
                                                if (false == supportedDevices_.Contains(AvailableDeviceTypes[DeviceTypeName]))
                                                {
                                                    
                                                    supportedDevices_.Add(AvailableDeviceTypes[DeviceTypeName]);

                                                }
                                            }
                                        }

                                        DeviceTypeKey.Close();

                                    }

                                } // param. type is not recognized.

                            }
                            ProductBaseKey.Close();

                        } // auto-disposal.

                    }

                    optionsBaseKey_.Close();
                }
            }
            catch (Exception e)
            {
                return false;
            }

            // Only set after a complete scan without exceptions.
            initialized_ = true;
            return true;


        }


    }
}
