/*
 * Fills in board labels and default voltage limits for the configured channels, using the DAQmx
 * devices found on the local system. Validate first loads every local device into a dictionary
 * keyed by name. It then walks Channels, skipping any channel whose device is missing, and
 * replaces a limit only while it is still zero.
 */
using NationalInstruments.DAQmx;
using SmartCore;
using System;
using System.Collections.Generic;

namespace NiDAQLib
{
    public class DAQConfig
    {
        private List<DAQChannel> channels = new List<DAQChannel>();
        public List<DAQChannel> Channels { get => channels; set => channels = value; }

        public void Validate()
        {
            var devices = new Dictionary<string, NationalInstruments.DAQmx.Device>();

            var names = DaqSystem.Local.Devices;

            for (int i = 0; i < names.Length; i++)
            {
                String name = names[i];

                // Dictionary.Add throws if a device name appears twice.
                devices.Add(name, DaqSystem.Local.LoadDevice(name));

            }

            foreach (var channel in Channels)
            {
                Boolean devicefound = channel.Device != null && devices.ContainsKey(channel.Device);
                if (!devicefound)
                    continue;

                channel.Board = devices[channel.Device].ProductType + "SEPARATOR" + channel.Device;
                // This holds for any direction other than AI, but only when the device reports
                // output ranges.
                Boolean ao = channel.Direction != Direction.AI && (devices[channel.Device].AOVoltageRanges.Length != 0);
                if (ao)
                {
                    // Zero counts as unset, so a limit that was set to 0 on purpose is overwritten
                    // as well. The first two entries of the range array become the minimum and the
                    // maximum.
                    if (channel.MinValue == 0)
                        channel.MinValue = devices[channel.Device].AOVoltageRanges[0];
                    if (channel.MaxValue == 0)
                        channel.MaxValue = devices[channel.Device].AOVoltageRanges[1];
                    // Only channels whose Direction is AI (analog and counter inputs) go on to
                    // the input ranges below; a digital input line takes the output ranges.
                    continue;
                }

                // Reached by AI channels, and by other channels on devices that have no output
                // ranges.
                Boolean ai = (devices[channel.Device].AIVoltageRanges.Length != 0);
                if (ai)
                {
                    if (channel.MinValue == 0)
                        channel.MinValue = devices[channel.Device].AIVoltageRanges[0];
                    if (channel.MaxValue == 0)
                        channel.MaxValue = devices[channel.Device].AIVoltageRanges[1];
                }
            }
        }
    }

}
