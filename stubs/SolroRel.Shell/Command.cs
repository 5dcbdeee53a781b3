// Stand-in for the instrument program's shell that loads this plug-in: the simulated instrument and its businesses.
using System.Collections.Generic;
using GarvodorLeaps;
using SolroRel.Command.Base;
using SolroRel.Command.Business;
using SolroRel.Command.Concrete;
using SolroRel.Parameter;
using SolroRel.Sensor;

namespace SolroRel.Command
{
    /// <summary>
    /// The simulated instrument: one business per device, each under every role name that the
    /// module reads it by.
    /// </summary>
    public class SystemManager
    {
        private static SystemManager _instance;
        private readonly Dictionary<BusinessRoleEnum, IBusiness> _businessDic = new Dictionary<BusinessRoleEnum, IBusiness>();

        private SystemManager()
        {
            Register(new ISIFcBusiness(new ISIFC.ISIFC(), 5), BusinessRoleEnum.FCCOM, BusinessRoleEnum.FC);
            Register(new DeteBusiness(new ISIDef.ISIDef()), BusinessRoleEnum.DETECTOR, BusinessRoleEnum.SENSOR_XRAY);
            Register(new DeteBusiness(new OurDete.OurDete()), BusinessRoleEnum.DETEBusiness);
            Register(new AutoInjectorBusiness(new Leaps()), BusinessRoleEnum.AUTOINJECTOR, BusinessRoleEnum.AutoInjectorBusiness);
            Register(new BusinessBase(new SensorBoard02.SensorBoard02()), BusinessRoleEnum.PTC, BusinessRoleEnum.SensorDriver2);
            Register(new BusinessBase(new SensorBoard03.SensorBoard03()), BusinessRoleEnum.PTCEXT, BusinessRoleEnum.SensorDriver3);
            Register(new PumpAOrSampleBusiness(new SinglePortPumpBase()), BusinessRoleEnum.ISCOM, BusinessRoleEnum.PUMP_A);
            Register(new PumpBBusiness(), BusinessRoleEnum.PUMP_B);
        }

        public static SystemManager GetInstance()
        {
            if (_instance == null)
                _instance = new SystemManager();
            return _instance;
        }

        public Dictionary<BusinessRoleEnum, IBusiness> BusinessDic
        {
            get { return _businessDic; }
        }

        private void Register(IBusiness business, params BusinessRoleEnum[] roles)
        {
            foreach (BusinessRoleEnum role in roles)
                _businessDic[role] = business;
        }
    }
}

namespace SolroRel.Command.Base
{
    public class BusinessBase : IBusiness
    {
        private readonly object _device;

        public BusinessBase(object device)
        {
            _device = device;
        }

        public object Device
        {
            get { return _device; }
        }
    }

    /// <summary>
    /// The pump's calibration store: five (a, b, c) sets, y = a·x² + b·x + c, in the order A rate,
    /// B rate, A pressure, B pressure, C pressure. Each starts as y = x.
    /// </summary>
    public class SinglePortPumpBase
    {
        private readonly double[][] _sets = new double[5][];

        public SinglePortPumpBase()
        {
            for (int i = 0; i < _sets.Length; i++)
                _sets[i] = new double[] { 0, 1, 0 };
        }

        public bool ReadPARateCL(ref double a, ref double b, ref double c) { return Read(0, ref a, ref b, ref c); }
        public bool ReadPBRateCL(ref double a, ref double b, ref double c) { return Read(1, ref a, ref b, ref c); }
        public bool ReadPAPressCL(ref double a, ref double b, ref double c) { return Read(2, ref a, ref b, ref c); }
        public bool ReadPBPressCL(ref double a, ref double b, ref double c) { return Read(3, ref a, ref b, ref c); }
        public bool ReadPCPressCL(ref double a, ref double b, ref double c) { return Read(4, ref a, ref b, ref c); }

        public void SetPARateCL(double a, double b, double c) { Write(0, a, b, c); }
        public void SetPBRateCL(double a, double b, double c) { Write(1, a, b, c); }
        public void SetPAPressCL(double a, double b, double c) { Write(2, a, b, c); }
        public void SetPBPressCL(double a, double b, double c) { Write(3, a, b, c); }
        public void SetPCPressCL(double a, double b, double c) { Write(4, a, b, c); }

        // Zeroing takes the pressure's offset c back to 0.
        public void SetPressAZero() { _sets[2][2] = 0; }
        public void SetPressBZero() { _sets[3][2] = 0; }
        public void SetPressCZero() { _sets[4][2] = 0; }

        private bool Read(int index, ref double a, ref double b, ref double c)
        {
            a = _sets[index][0];
            b = _sets[index][1];
            c = _sets[index][2];
            return true;
        }

        private void Write(int index, double a, double b, double c)
        {
            _sets[index] = new double[] { a, b, c };
        }
    }
}

namespace SolroRel.Command.Business
{
    public class DeteBusiness : BusinessBase
    {
        public DeteBusiness(object device) : base(device) { }
    }

    public class AutoInjectorBusiness : BusinessBase
    {
        public AutoInjectorBusiness(Leaps device) : base(device) { }
    }

    public class PumpAOrSampleBusiness : BusinessBase
    {
        public PumpAOrSampleBusiness(SinglePortPumpBase device) : base(device) { }

        /// <summary>
        /// The flow the pump runs at; 0 while no method runs it.
        /// </summary>
        public double Flowrate { get; set; }
    }

    public class PumpBBusiness : BusinessBase
    {
        public PumpBBusiness() : base(null) { }

        public double Flowrate { get; set; }
    }
}

namespace SolroRel.Command.Concrete
{
    public class RackItem
    {
        public RackItem(RackTypeEnum rackType)
        {
            RackType = rackType;
        }

        public RackTypeEnum RackType { get; private set; }
    }

    /// <summary>
    /// The fraction collector's business; every command acts on its ISIFC driver.
    /// </summary>
    public class ISIFcBusiness : BusinessBase
    {
        private readonly ISIFC.ISIFC _driver;

        public ISIFcBusiness(ISIFC.ISIFC driver, int rackCount) : base(driver)
        {
            _driver = driver;
            OriginalRackCount = rackCount;
        }

        public int OriginalRackCount { get; private set; }

        public ISIFC.TubeItem CurrentTube
        {
            get { return _driver.CurrentTube; }
        }

        public RackItem GetRackItem(int slot)
        {
            return new RackItem(_driver.RackTypes[slot]);
        }

        public void GoHome()
        {
            _driver.MoveTo(0, 0);
        }

        /// <summary>
        /// Goes to the waste position calibrated by FCDiagonal(0, 0), or home before any
        /// calibration.
        /// </summary>
        public void GoWaste()
        {
            ISIFC.TubeItem waste = _driver.CalibratedPoint(0, 0);
            _driver.MoveTo(waste.TubePosX, waste.TubePosY);
        }

        /// <summary>
        /// Goes to the next row of the last tube's column.
        /// </summary>
        public void NextTube()
        {
            _driver.SetTubePos(_driver.TubeRack, _driver.TubeColumn, _driver.TubeRow + 1);
        }

        public void SetValve(OnOffStateEnum state)
        {
            _driver.Valve = state;
        }
    }
}
