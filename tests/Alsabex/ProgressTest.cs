using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Alsabex;
using Alsabex.CustomControls;
using Xunit;

namespace Tests.Alsabex
{
  public class ProgressTest
  {
    [Fact]
    public void InProgressFormShowsSpinsAndCloses()
    {
      var form = new InProgressForm { HeaderText = "Recording" };
      form.Show();
      // Started, stopped and closed from a worker, as the converter does; this thread draws
      // what the spinner hands over.
      bool visibleWhenStopped = false;
      new Thread(() => { form.Start(); Thread.Sleep(200); form.Stop(); visibleWhenStopped = form.Visible; form.Close(); }) { IsBackground = true }.Start();
      for (int i = 0; i < 1000 && !form.IsDisposed; i++) { Application.DoEvents(); Thread.Sleep(10); }
      Assert.True(visibleWhenStopped);
      Assert.True(form.IsDisposed);

      // Stopped on its own thread while the spinner waits there to draw a step
      var owner = new Thread(() => { var own = new InProgressForm(); own.Show(); own.Start(); Thread.Sleep(200); own.Stop(); own.Close(); }) { IsBackground = true };
      owner.SetApartmentState(ApartmentState.STA);
      owner.Start();
      Assert.True(owner.Join(5000), "Stop did not return");
    }

    [Fact]
    public void CancelableProgressBarRunsReportsAndCancels()
    {
      // Called from the UI thread, as the viewers do: the worker reports back through its context.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      int progress = 0;
      bool finished = CancelableProgressBar.ShowDialog(null, token => { while (progress < 100) { progress += 10; Thread.Sleep(30); } },
        () => new ProgressChangedEventArgs(progress, "step"), true, "Working", 0);
      Assert.True(finished);
      Assert.Equal(100, progress);

      bool cancelled = false;
      finished = CancelableProgressBar.ShowDialog(null, token =>
      {
        var bar = (CancelableProgressBar)Application.OpenForms["CancelableProgressBar"];
        while (bar == null) { Thread.Sleep(20); bar = (CancelableProgressBar)Application.OpenForms["CancelableProgressBar"]; }
        bar.Invoke(new Action(() => ((Button)bar.Controls["btnCancel"]).PerformClick()) );
        cancelled = token.WaitHandle.WaitOne(5000);
      }, null, true, "Working", 0);
      Assert.False(finished);
      Assert.True(cancelled);

      // a failed operation is not reported as done
      Assert.Throws<System.Reflection.TargetInvocationException>(() => CancelableProgressBar.ShowDialog(null, token => { throw new InvalidOperationException(); }, null, true, "Working", 0));
    }
  }
}
