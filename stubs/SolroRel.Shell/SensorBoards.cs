// Stand-in for the pH/conductivity/temperature sensor boards' drivers (SensorBoard02, SensorBoard03): they keep their calibration points.
using System.Collections.Generic;
using SolroRel.Parameter;

namespace SolroRel.Sensor
{
    /// <summary>
    /// A board keeps each calibration point it is sent and then reads the standard it was last
    /// calibrated on. Conductivity comes in thousandths of the reading's unit.
    /// </summary>
    public class SensorBoardBase
    {
        private readonly SignalEnum _condSignal, _phSignal, _tempSignal;

        protected SensorBoardBase(SignalEnum condSignal, SignalEnum phSignal, SignalEnum tempSignal)
        {
            _condSignal = condSignal;
            _phSignal = phSignal;
            _tempSignal = tempSignal;
            CondPoints = new List<double>();
            PhPoints = new List<double>();
            TempPoints = new List<double>();
        }

        protected List<double> CondPoints { get; private set; }
        protected List<double> PhPoints { get; private set; }
        protected List<double> TempPoints { get; private set; }

        public bool CondCalibSet(double value)
        {
            return Calibrate(CondPoints, value, _condSignal, value / 1000);
        }

        public bool PhCalibSet(double value)
        {
            return Calibrate(PhPoints, value, _phSignal, value);
        }

        public bool TempCalibSet(double value)
        {
            return Calibrate(TempPoints, value, _tempSignal, value);
        }

        private static bool Calibrate(List<double> points, double value, SignalEnum signal, double reading)
        {
            points.Add(value);
            GlobalSensorData.SignalValueDic[signal].Value = reading;
            return true;
        }
    }
}

namespace SensorBoard02
{
    using SolroRel.Sensor;

    public class SensorBoard02 : SensorBoardBase
    {
        public SensorBoard02() : base(SignalEnum.CondReading, SignalEnum.PHReading, SignalEnum.TemperatureReading) { }

        /// <summary>
        /// "PTCCalib:a/b/c/E0/k4/dt/TpCp", where a, b and c are the last three conductivity
        /// points, E0, k4 and dt the last three pH points and TpCp the last temperature point,
        /// oldest first and 0 where fewer were sent.
        /// </summary>
        public string ReadPTCCalib()
        {
            return "PTCCalib:" + string.Join("/", Last(CondPoints, 3), Last(PhPoints, 3), Last(TempPoints, 1));
        }

        private static string Last(List<double> points, int count)
        {
            string[] fields = new string[count];
            for (int i = 0; i < count; i++)
            {
                int index = points.Count - count + i;
                fields[i] = (index >= 0 ? points[index] : 0).ToString();
            }
            return string.Join("/", fields);
        }
    }
}

namespace SensorBoard03
{
    using SolroRel.Sensor;

    public class SensorBoard03 : SensorBoardBase
    {
        public SensorBoard03() : base(SignalEnum.CondEXTReading, SignalEnum.PHEXTReading, SignalEnum.TemperatureEXTReading) { }
    }
}
