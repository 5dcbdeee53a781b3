/*
 * Detector maintenance panel that reads intensity and index/lifetime from the detector driver held
 * in the system's business dictionary and shows them in text boxes.
 */
using SolroRel.Command.Business;
using SolroRel.Command;
using SolroRel.Driver.Core.Interface;
using SolroRel.Parameter;
using OurDete;
using System.Windows;
using System.Windows.Controls;

namespace SolroRel.Maintenance.View
{
    public partial class DADDete : System.Windows.Controls.UserControl
    {
        private OurDete.OurDete _deteDriver;
        public DADDete()
        {
            InitializeComponent();
            // Without a detector business, the driver stays null and the panel stays visible. A
            // business whose device has another type collapses the panel.
            if (SystemManager.GetInstance().BusinessDic.ContainsKey(BusinessRoleEnum.DETEBusiness))
            {
                DeteBusiness b = SystemManager.GetInstance().BusinessDic[BusinessRoleEnum.DETEBusiness] as DeteBusiness;
                _deteDriver = b.Device as OurDete.OurDete;
                if (_deteDriver == null)
                {
                    this.Visibility = Visibility.Collapsed;
                }
            }

        }

        private void readBtn_Click(object sender, RoutedEventArgs e)
        {
            // Returns quietly when no driver was found, which covers the visible panel without a
            // business.
            if (_deteDriver == null) return;
            IndexAndLifeTime l = _deteDriver.ReadIndexAndLifeTime();
            Intensity i = _deteDriver.ReadIntensity();
            energyTextBox.Text = i.ChannelA + "/" + i.ChannelB;
            intensityA.Text = i.ChannelA.ToString();
            intensityB.Text = i.ChannelB.ToString();
            // LifeTime is divided by 100 and shown with two decimals; for example, 12345 becomes
            // 123.45.
            lifeTextBox.Text = (l.LifeTime / 100f).ToString("0.00");
        }
    }
}
