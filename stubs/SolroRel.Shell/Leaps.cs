// Stand-in for the autosampler's driver (GarvodorLeaps): each Get answers with what the last Set sent.
using System.Threading.Tasks;

namespace GarvodorLeaps
{
    public enum InjectAction { Stop, Start }
    public enum Procedure { Idle, Aspirate, Inject, Wash }
    public enum WashAction { Stop, Start }
    public enum MotorPos { Load, Inject }
    public enum InjectionMode { FullLoop, PartialLoop }
    public enum InjectionPumpSpeed { Low, Middle, High }
    public enum WashType { None, Before, After, BeforeAndAfter }
    public enum BitActive { BIT_RACK = 1 }

    public class InjectItem
    {
        public InjectAction Action { get; set; }
        public byte TubeNo { get; set; }
        public Procedure Procedure { get; set; }
    }

    public class WashItem
    {
        public WashAction WashAction { get; set; }
        public byte TargetTimes { get; set; }
        public byte CurrentTimes { get; set; }
        public ushort Interval { get; set; }
    }

    public class MethodConfigItem
    {
        public InjectionMode InjectionMode { get; set; }
        public float InjectionVolume { get; set; }
        public byte CarrierFluidPosition { get; set; }
        public ushort RinseVolume { get; set; }
        public bool CutFromAir { get; set; }
        public bool SkipEmpty { get; set; }
        public InjectionPumpSpeed InjectionPumpSpeed { get; set; }
        public WashType WashMode { get; set; }
        public byte WashTimes { get; set; }
        public float NeedleHeight { get; set; }
        public ushort LoopOfflineTime { get; set; }
    }

    /// <summary>
    /// Rack type codes: 0 no rack, 1 the 54-position rack (rows A to F, columns 1 to 9).
    /// ActiveIndex marks, by BitActive, the parts that a write applies.
    /// </summary>
    public class UserConfig
    {
        public byte ActiveIndex { get; set; }
        public byte LeftRackType { get; set; }
        public byte RightRackType { get; set; }
    }

    public class SystemConfig
    {
        public ushort LoopVolume { get; set; }
        public ushort BufferVolume { get; set; }
        public ushort RinseVolume { get; set; }
        public ushort NeedleVolume { get; set; }
        public ushort InjectorVolume { get; set; }
        public ushort CleanVolume { get; set; }
        public ushort LoopDelayTime { get; set; }
        public ushort AfterRinseDelayTime { get; set; }
        public float NeedleHeight { get; set; }
        public float InjectorDuration { get; set; }
    }

    public class MotorStateItem
    {
        public bool RunState { get; set; }
        public byte Direction { get; set; }
        public MotorPos CurrentPos { get; set; }
        public MotorPos TargetPos { get; set; }
        public byte SensorStatus { get; set; }
    }

    /// <summary>
    /// The autosampler. The mechanical commands (alarms, needle, racks) have nothing to act on
    /// here and are accepted as they come.
    /// </summary>
    public class Leaps
    {
        private InjectItem _inject = new InjectItem();
        private WashItem _wash = new WashItem();
        private MethodConfigItem _methodConfig = new MethodConfigItem();
        private SystemConfig _systemConfig = new SystemConfig();
        private readonly UserConfig _userConfig = new UserConfig();
        private readonly MotorStateItem _injectValve = new MotorStateItem();
        private byte _light;

        public void ClearAlarms() { }
        public void ReplaceNeedle() { }
        public void ResetDevice() { }
        public void RackMoveOut() { }
        public void RackMoveIn() { }

        public Task<InjectItem> GetInject() { return Task.FromResult(_inject); }
        public void SetInject(InjectItem item) { _inject = item; }

        public Task<WashItem> GetWash() { return Task.FromResult(_wash); }
        public void SetWash(WashItem item) { _wash = item; }

        public Task<MethodConfigItem> GetMethodConfig() { return Task.FromResult(_methodConfig); }
        public void SetMethodConfig(MethodConfigItem item) { _methodConfig = item; }

        public Task<SystemConfig> GetSystemConfig() { return Task.FromResult(_systemConfig); }
        public void SetSystemConfig(SystemConfig config) { _systemConfig = config; }

        public Task<UserConfig> GetUserConfig() { return Task.FromResult(_userConfig); }

        public void SetUserConfig(UserConfig config)
        {
            if ((config.ActiveIndex & (byte)BitActive.BIT_RACK) != 0)
            {
                _userConfig.LeftRackType = config.LeftRackType;
                _userConfig.RightRackType = config.RightRackType;
            }
        }

        public Task<byte> GetLight() { return Task.FromResult(_light); }
        public void SetLight(byte power) { _light = power; }

        public Task<MotorStateItem> GetInjectValveParam() { return Task.FromResult(_injectValve); }

        /// <summary>
        /// The valve turns to the target at once; the other arguments have no effect here.
        /// </summary>
        public void SetInjectValve(MotorPos targetPos, int param1, int param2, int param3, bool flag1, bool flag2)
        {
            _injectValve.TargetPos = targetPos;
            _injectValve.CurrentPos = targetPos;
        }
    }
}
