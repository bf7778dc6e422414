/*
 * Registers the channels of a DAQConfig in Elements under a model name, as a map from a composite
 * channel key to the channel itself.
 */
using System.Collections.Generic;
using SmartCore;
using System.ComponentModel;

namespace NiDAQLib
{
    [LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
    public class NIDAQManager : DataElementManager
    {
        public static readonly string TYPE = "NI DAQ";

        static NIDAQManager()
        {
            LicenseManager.Validate(typeof(NIDAQManager));
        }

        public void AddModel(string name, DAQConfig model)
        {
            // Removing the old entry first means calling again with the same name replaces its
            // channel set.
            if (Elements.ContainsKey(name))
            {
                Elements.Remove(name);
            }
            var result = new Dictionary<string, IDataElement>();

                foreach (var channel in model.Channels)
                {
                    // For example, name "Rig" and channel "AI0" give "Rig.AI0." followed by the
                    // channel's Direction.
                    string key = string.Format("{0}.{1}.{2}", name, channel.Name, channel.Direction);
                    // When two channels give the same key, the first one is kept and later ones
                    // are skipped.
                    if (!result.ContainsKey(key))
                    {
                        result.Add(key, channel);
                    }
                }

            Elements.Add(name, result);
        }
    }
}
