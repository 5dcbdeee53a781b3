// Stand-in for the instrument program's shell that loads this plug-in: businesses and the live signal table.
using System;
using System.Collections.Generic;
using System.Linq;
using SolroRel.Parameter;

namespace SolroRel.Sensor
{
    public interface IBusiness
    {
        /// <summary>
        /// The driver object of the device behind this business.
        /// </summary>
        object Device { get; }
    }

    public class SignalValue
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// The latest value of every signal; the devices write their readings here.
    /// </summary>
    public static class GlobalSensorData
    {
        private static readonly Dictionary<SignalEnum, SignalValue> _signalValueDic =
            Enum.GetValues(typeof(SignalEnum)).Cast<SignalEnum>().ToDictionary(s => s, s => new SignalValue { Value = 0.0 });

        public static Dictionary<SignalEnum, SignalValue> SignalValueDic
        {
            get { return _signalValueDic; }
        }
    }
}
