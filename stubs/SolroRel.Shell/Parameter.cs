// Stand-in for the instrument program's shell that loads this plug-in: its system parameters and enums.
using System.Collections.Generic;

namespace SolroRel.Parameter
{
    public enum OperateItemEnum
    {
        Maintenance
    }

    public enum RunTypeEnum
    {
        ONLINE,
        OFFLINE,
        SIMULATION
    }

    public enum BusinessRoleEnum
    {
        FCCOM,
        DETECTOR,
        AUTOINJECTOR,
        PTC,
        PTCEXT,
        ISCOM,
        FC,
        SENSOR_XRAY,
        DETEBusiness,
        AutoInjectorBusiness,
        SensorDriver2,
        SensorDriver3,
        PUMP_A,
        PUMP_B
    }

    public enum SignalEnum
    {
        SENSOR_A_FILTER_POS,
        FC_TempACCurrent,
        CondReading,
        CondReading2,
        PHReading,
        TemperatureReading,
        CondEXTReading,
        CondEXTReading2,
        PHEXTReading,
        TemperatureEXTReading
    }

    public enum OnOffStateEnum
    {
        Off,
        On
    }

    public enum RackTypeEnum
    {
        UnKnown,
        NoRack,
        Rack12_10,
        Rack12_15,
        Rack15_12,
        Rack12_12,
        Rack15_15,
        Rack12_07,
        Rack10_07
    }

    /// <summary>
    /// A signed-in user and the operations granted to it.
    /// </summary>
    public class User
    {
        private readonly HashSet<OperateItemEnum> _granted;

        public User(params OperateItemEnum[] granted)
        {
            _granted = new HashSet<OperateItemEnum>(granted);
        }

        public bool GetPermission(OperateItemEnum item)
        {
            return _granted.Contains(item);
        }
    }

    public static class SystemParam
    {
        private static User _currentUser = new User();
        private static RunTypeEnum _runType = RunTypeEnum.ONLINE;

        /// <summary>
        /// The shell's sign-in sets this; until then the user is granted nothing.
        /// </summary>
        public static User CurrentUser
        {
            get { return _currentUser; }
            set { _currentUser = value; }
        }

        public static RunTypeEnum RunType
        {
            get { return _runType; }
            set { _runType = value; }
        }
    }
}
