using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Alsabex.CustomControls;
using Alsabex.Utils;
using Xunit;

namespace Tests.Alsabex
{
  public class DisplayControlsTest
  {
    [Fact]
    public void DigitalDisplayAndDatePickerShowTheirValues()
    {
      var form = new Form();
      var display = new DigitalDisplayControl { MiddleText = "72", TopLeftText = "HR", MiddleTextColor = Color.Lime };
      var picker = new DateTimePickerExtended { Value = new DateTime(1980, 5, 17), BackColor = Color.Yellow };
      form.Controls.Add(display);
      form.Controls.Add(picker);
      form.Show();
      display.SetSize(60);
      // Pumps the pending messages so the label text and the new height are in place before the
      // asserts.
      Application.DoEvents();
      Assert.Equal("72", display.Controls.Find("MiddleLabel", true)[0].Text);
      Assert.Equal(60, display.Height);
      Assert.Equal(new DateTime(1980, 5, 17), picker.Value.Date);
      form.Close();
    }

    [Fact]
    public void RecordingClockShowsElapsedTimeOnItsControl()
    {
      var form = new Form();
      var label = new Label();
      form.Controls.Add(label);
      form.Show();
      var timer = new StartStopTimer(1000, label);
      timer.Start();
      var until = DateTime.Now.AddSeconds(3);
      // Pumps messages until one second shows. It gives up after three seconds, so a stuck clock
      // fails the assert instead of hanging the test.
      while (label.Text != "00:00:01" && DateTime.Now < until) { Application.DoEvents(); Thread.Sleep(20); }
      timer.Stop();
      Assert.Equal("00:00:01", label.Text);
      Assert.False(timer.TimerRunning);
      Assert.True(timer.GetLastTimerValue >= TimeSpan.FromSeconds(1));
      timer.Start();
      // Starting again resets the clock, so the value begins below one second.
      Assert.True(timer.CurrentTimerValue < TimeSpan.FromSeconds(1));
      // the clock goes on ticking when its form is closed, and the process with it
      while (label.Text != "00:00:00" && DateTime.Now < until.AddSeconds(3)) { Application.DoEvents(); Thread.Sleep(20); }
      form.Close();
      // Leaves the clock time for more ticks after its form has closed, before it is stopped.
      Thread.Sleep(1500);
      timer.Stop();
    }
  }
}
