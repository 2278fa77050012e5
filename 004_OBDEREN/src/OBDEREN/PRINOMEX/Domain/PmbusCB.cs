using System;
using System.Collections.Generic;
using OBDEREN.Linear.Graph;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.ChipDevice;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.Device_Communication;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.PmBus_Core;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.SystemDevices.MFRSpecific;
using OBDEREN.PRINOMEX.Engine;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.Commands;
using SharedResources;
using StructureMap;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.Languages;
using Graph_and_Histogram_Logic;
using OBDEREN.PRINOMEX.Domain;
using PRINOMEX.Engine;
using ToolBox;
using OBDEREN.Linear.PmbusNumLib.FormatInterfaces;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus.Transactions;
using OBDEREN.PRINOMEX.Domain.Interfaces;
using PRINOMEX;
using OBDEREN.Linear.PmbusNumLib.Formats;
using PRINOMEX.Design_Under_Test;

namespace OBDEREN.PRINOMEX.Domain
{
  public class QuanelinQuietDevice : IDisposable {
    private IDevicePage mDevicePage;
    private bool mOldCheckStatus;
    private bool mOldSendOnChangeOnly;

    /// <summary>
    /// Saves both settings before overriding them, so Dispose restores the page to exactly its
    /// prior state.
    /// </summary>
    public QuanelinQuietDevice(IDevicePage dev) {
      mOldCheckStatus = dev.CheckStatusAfterEachCommand;
      mOldSendOnChangeOnly = dev.SendDataOnChangeOnly;
      dev.CheckStatusAfterEachCommand = false;
      dev.SendDataOnChangeOnly = true;
      mDevicePage = dev;
    }

    public void Dispose() {
      mDevicePage.CheckStatusAfterEachCommand = mOldCheckStatus;
      mDevicePage.SendDataOnChangeOnly = mOldSendOnChangeOnly;
    }
  }

  /// <summary>
  /// Quiets every page the chip has at construction. Pages added later are not affected. Dispose
  /// restores each page to its own saved settings.
  /// </summary>
  public class QuanelinQuietChip : IDisposable {
    private IChip mChip;
    private bool mOldCheckStatus;
    private bool mOldSendOnChangeOnly;
    List<QuanelinQuietDevice> _pageQuiets = new List<QuanelinQuietDevice>();

    public QuanelinQuietChip(IChip chip) {
      foreach (IDevicePage page in chip.DevicePages) {
        _pageQuiets.Add(new QuanelinQuietDevice(page));
      }
    }

    public void Dispose() {
      foreach (QuanelinQuietDevice quiet in _pageQuiets) {
        quiet.Dispose();
      }
    }
  }
}
