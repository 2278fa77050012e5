/*
 * Temporarily quiets device pages. A QuanelinQuietDevice saves a page's status-check and
 * send-on-change flags, turns off status checks after each command and turns on sending only
 * changed data, and Dispose puts the saved values back. QuanelinQuietChip does this for each page
 * of a chip and restores them all on Dispose, so both fit a using block.
 */
using System;
using System.Collections.Generic;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using OBDEREN.PRINOMEX.Engine;
using StructureMap;
using OBDEREN.PRINOMEX.Domain;
using PRINOMEX.Engine;
using PRINOMEX;

namespace OBDEREN.PRINOMEX.Domain
{
  public class QuanelinQuietDevice : IDisposable {
    private IDevicePage mDevicePage;
    private bool mOldCheckStatus;
    private bool mOldSendOnChangeOnly;

    public QuanelinQuietDevice(IDevicePage dev) {
      mOldCheckStatus = dev.CheckStatusAfterEachCommand;
      mOldSendOnChangeOnly = dev.SendDataOnChangeOnly;
      dev.CheckStatusAfterEachCommand = false;
      dev.SendDataOnChangeOnly = true;
      mDevicePage = dev;
    }

    /// <summary>
    /// Restores the values captured at construction, so nested quiets must be disposed in reverse
    /// order to end with the first saved state.
    /// </summary>
    public void Dispose() {
      mDevicePage.CheckStatusAfterEachCommand = mOldCheckStatus;
      mDevicePage.SendDataOnChangeOnly = mOldSendOnChangeOnly;
    }
  }

  public class QuanelinQuietChip : IDisposable {
    private IChip mChip;
    private bool mOldCheckStatus;
    private bool mOldSendOnChangeOnly;
    List<QuanelinQuietDevice> _pageQuiets = new List<QuanelinQuietDevice>();

    public QuanelinQuietChip(IChip chip) {
      // Only pages present now are quieted and restored; pages added to the chip later are
      // untouched.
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
