/*
 * Holds the serializable settings of one GMobiLabPlus acquisition component: the device
 * configuration, the port and whether one was chosen, the sample rate, the channels, the digital
 * IO signal descriptions, the notch frequencies and the SD card and test signal flags. The
 * constructor sets a default name and starts every list empty. Clone relies on those empty lists
 * and fills the copy's own lists from the source. Disposal goes through the protected
 * Dispose(bool), whose managed cleanup step is empty here.
 */
#pragma warning disable 1591

using FendaRel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace GMobiLabPlus
{
  [Serializable]
  public class GMobiLabPlusConfiguration : ConfigurationDataBase, IDisposable
  {
    private GMobiLabPlusDeviceConfiguration m_DeviceConfiguration;
    private List<AsynchronSignalDescription> m_DigitalIOSettings;
    private bool m_EnableStreamOnSDCard;
    private bool m_GenerateTestSignal;
    private string m_Port;
    private bool m_PortSelected;
    private float m_SampleFrequency;
    private List<ChannelProperties> m_SelectedChannels;
    private List<float> m_NotchSettings;
    public GMobiLabPlusDeviceConfiguration DeviceConfiguration
    {
      get
      {
        return this.m_DeviceConfiguration;
      }
      set
      {
        this.m_DeviceConfiguration = value;
      }
    }

    public List<AsynchronSignalDescription> DigitalIOSettings
    {
      get
      {
        return this.m_DigitalIOSettings;
      }
      set
      {
        this.m_DigitalIOSettings = value;
      }
    }

    public bool EnableStreamOnSDCard
    {
      // The MarshalAs U1 attributes on this and the other bool accessors marshal the value as a
      // single byte whenever the accessor is called across a native boundary.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.m_EnableStreamOnSDCard;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        this.m_EnableStreamOnSDCard = value;
      }
    }

    public bool GenerateTestSignal
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.m_GenerateTestSignal;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        this.m_GenerateTestSignal = value;
      }
    }

    public string Port
    {
      get
      {
        return this.m_Port;
      }
      set
      {
        this.m_Port = value;
      }
    }

    public bool PortSelected
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return this.m_PortSelected;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        this.m_PortSelected = value;
      }
    }

    public float SampleFrequency
    {
      get
      {
        return this.m_SampleFrequency;
      }
      set
      {
        this.m_SampleFrequency = value;
      }
    }

    public List<ChannelProperties> SelectedChannels
    {
      get
      {
        return this.m_SelectedChannels;
      }
      set
      {
        this.m_SelectedChannels = value;
      }
    }

    public List<float> NotchSettings
    {
      get
      {
        return this.m_NotchSettings;
      }
      set
      {
        this.m_NotchSettings = value;
      }
    }

    /// <summary>
    /// Every list starts empty rather than null, so Clone and callers can add to them at once. Name
    /// gets a default that Clone then overwrites with the source's name.
    /// </summary>
    public GMobiLabPlusConfiguration()
    {
      this.Name = "GMobiLabPlusComponent";
      this.SelectedChannels = new List<ChannelProperties>();
      this.DigitalIOSettings = new List<AsynchronSignalDescription>();
      this.NotchSettings = new List<float>();
    }

    public override object Clone()
    {
      // Scalar settings and DeviceConfiguration are assigned as they stand. The object initializer
      // runs after the constructor, so the source's Name replaces the default one.
      GMobiLabPlusConfiguration configuration = new GMobiLabPlusConfiguration() { Name = this.Name, DeviceConfiguration = this.DeviceConfiguration, Port = this.Port, PortSelected = this.PortSelected, SampleFrequency = this.SampleFrequency, EnableStreamOnSDCard = this.EnableStreamOnSDCard, GenerateTestSignal = this.GenerateTestSignal };
      // The clone keeps the lists its constructor made and receives the source's elements, so
      // adding or removing items on one side later does not change the other list. The elements
      // themselves are added as they are. AddRange throws ArgumentNullException if a source list
      // was set to null.
      configuration.SelectedChannels.AddRange(this.SelectedChannels);
      configuration.DigitalIOSettings.AddRange(this.DigitalIOSettings);
      configuration.NotchSettings.AddRange(this.NotchSettings);
      return configuration;
    }

    private void DisposeManaged()
    {
    }

    /// <summary>
    /// Runs the managed cleanup only when called from Dispose(). A false argument does nothing
    /// here.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
        this.DisposeManaged();
    }

    /// <summary>
    /// Not virtual, so derived types cannot replace this public entry point; they add their own
    /// cleanup by overriding Dispose(bool) instead.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Tells the runtime not to run a finalizer for this object, since cleanup has already
      // happened.
      GC.SuppressFinalize((object) this);
    }
  }
}
