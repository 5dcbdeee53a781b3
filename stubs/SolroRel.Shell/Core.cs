// Stand-in for the instrument program's shell that loads this plug-in: its service locator.
using System;
using System.Collections.Generic;
using SolroRel.Command;

namespace SolroRel.Core
{
    public interface IStartupLoadService
    {
        bool IsHasDeviceConfig();
    }

    /// <summary>
    /// The device configuration counts as loaded once the instrument has any business.
    /// </summary>
    internal class StartupLoadService : IStartupLoadService
    {
        public bool IsHasDeviceConfig()
        {
            return SystemManager.GetInstance().BusinessDic.Count > 0;
        }
    }

    public static class IoC
    {
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>
        {
            { typeof(IStartupLoadService), new StartupLoadService() }
        };

        public static T Get<T>()
        {
            return (T)Services[typeof(T)];
        }
    }
}
