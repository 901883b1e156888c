using System.Windows.Forms;
using Alsabex.Utils;
using FendaRel;
using Tests.Framework;
using Xunit;

namespace Tests.Alsabex
{
  public class GComponentFormAdapterTest
  {
    class ConfiguredComponent : TestComponent
    {
      /// <summary>
      /// GetConfiguration returns this field, so the test can check that the adapter takes the very
      /// same instance.
      /// </summary>
      public readonly TestConfiguration Configuration = new TestConfiguration { Value = 7 };
      public override ConfigurationDataBase GetConfiguration() { return Configuration; }
    }

    [Fact]
    public void HostsItsFormForTheComponentAndClosesWithIt()
    {
      var component = new ConfiguredComponent();
      var adapter = new GComponentFormAdapter<Form, ConfiguredComponent, TestConfiguration> { TargetGComponent = component };
      // PreShow is called before Show.
      adapter.PreShow();
      adapter.Show();
      Assert.Same(component, adapter.TargetComponent);
      Assert.Same(component.Configuration, adapter.TargetConfiguration);
      Assert.Same(adapter, adapter.TargetForm.Parent);

      // Closing the hosted form with OK must also dispose the adapter.
      adapter.TargetForm.DialogResult = DialogResult.OK;
      adapter.TargetForm.Close();
      Assert.True(adapter.IsDisposed);
    }
  }
}
