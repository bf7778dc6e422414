/*
 * Represents a DAQmx device node in the project tree, holding waveform settings and a DAQConfig
 * channel list. Validate either loads the config saved under the node's FullName or scans the
 * hardware, then registers the config with the project's NIDAQManager under the node's Text and
 * attaches an NIDAQEngine. Refresh asks the user before rescanning. SearchHardware replaces
 * Config.Channels with the channels found, saves them, and creates or retargets the engine. Remove
 * unregisters the model only when an engine exists.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using NationalInstruments.DAQmx;
using System.Xml.Serialization;

using SmartCore;
using SmartFrameWork;

namespace NiDAQLib
{
	/// <summary>
	/// Summary description for NiDAQInfo.
	/// </summary>
	[LicenseProvider(typeof(Licensing2.DaqLicenseProvider))]
	public class NIDAQInfo : FileInfo
	{
		private int elapsedMilliseconds;
		private DAQConfig config;
		private int interval;
		private int do_pwm_start;
		private int do_pwm_end;
		private double factor;
		private int pwm_device;
		private int _clock_frequency_kHz;

		/// <summary>
		/// Runs once, before the type is first used. If the license check throws, the type cannot
		/// be initialised and no NIDAQInfo can be created.
		/// </summary>
		static NIDAQInfo()
		{
			LicenseManager.Validate(typeof(NIDAQInfo));
		}

		[Text("Interval")]
		[Group("Settings")]
		public int Interval 
		{ 
			get{return interval; } 
			set{interval=value;} 
		}

		[Text("Start Line")]
		[Group("Waveform")]
		public int PWM_Start
		{ 
			get{return do_pwm_start; } 
			set{do_pwm_start=value;} 
		}

		[Text("End Line")]
		[Group("Waveform")]
		public int PWM_End	
		{ 
			get{return do_pwm_end; } 
			set
			{
				// A value is kept only if it is strictly greater than the start line; otherwise
				// the old end stays. With start 2, setting 2 is ignored and setting 5 is kept. The
				// start setter does no check, so the rule holds only when the end is assigned.
				if(value>do_pwm_start) do_pwm_end=value;
			} 
		}

		[Group("Waveform")]
		[Text("Factor")]
		public double Factor	
		{ 
			get{return factor; } 
			set{factor=value;} 
		}

		[Text("PWM_Device")]
		[Group("Waveform")]
		public int PWM_Device	
		{ 
			get{return pwm_device; } 
			set{pwm_device=value; } 
		}

		[XmlIgnore]
		[Text("PWM_Device_Line")]
		[Description("Waveform Characteristics Port 0 Only")]
		[Group("Waveform")]
		public string PWM_Device_Line	
		{ 
			get
			{
				// Derived from PWM_Device and not stored, so device 1 gives "Dev1/port0".
				return string.Format("Dev{0}/port0",pwm_device);
			} 
		}

		[Description("(e.g. 100kHz for PCI/PXI,10kHz for USB), system and bus activity dependent")]
		[Text("PWM_Sample Clock frequency")]
		[XmlIgnore]
		[Group("Waveform")]
		public int PWM_Clock_Frequency_kHz
		{
			get{return _clock_frequency_kHz;}
			set{_clock_frequency_kHz=value;}
		}
		
		[XmlIgnore]
		[Text("Elapsed Milliseconds")]
		[Group("Runtime")]
		[Browsable(false)]
		public int ElapsedMilliseconds
		{
			get{return elapsedMilliseconds;}
			set{elapsedMilliseconds=value;}
		}

		private NIDAQEngine engine;
		[Browsable(false)]
		[XmlIgnore]
		public NIDAQEngine Engine 
		{ 
			get{return engine;}
			set
			{
				engine=value;
			}
		}
		
        [Browsable(false)]
        [XmlIgnore]
        public DAQConfig Config
		{ 
			get{return config;}
			set
			{
				config=value;
			}
		}

    	/// <summary>
    	/// Get Removable
    	/// </summary>
		[XmlIgnore]
		[Browsable(false)]
        public override bool Removable 
		{ 
			get
			{
				// Device nodes always report themselves as not removable.
				return false;
			} 
		}

		public NIDAQInfo()
		{
			Interval=200;
			Text="Device";
			Name="NiDAQ";
			Image="NiDAQImage";

			PWM_Start=0;
			// This has no effect, because 0 is not greater than the start value 0, so the end
			// stays at its default of 0.
			PWM_End=0;
			Factor=6.4;
			PWM_Device=1;
			_clock_frequency_kHz=100;			
			// This empty config is a placeholder until Validate loads the saved file or
			// SearchHardware fills it from a scan.
			config=new DAQConfig();

		}

        /// <summary>
        /// Remove this element
        /// </summary>
        public override void Remove()
        {
			base.Remove();
			// An engine exists only after Validate or SearchHardware has also registered the
			// model, so the model is unregistered only in that case. The key is this.Text, the
			// same key AddModel used.
			if (Engine != null)
			{
				NIDAQManager manager=(Root as ProjectInfo).Repository.Managers[NIDAQManager.TYPE] as NIDAQManager;
				manager.Remove(this.Text);
			}
        }

        /// <summary>
    	/// Refresh
    	/// </summary>
		public override void Refresh()
		{	
			base.Refresh();
			// The user must confirm, since a rescan replaces the whole channel list and overwrites
			// the saved config file.
			System.Windows.Forms.DialogResult result = DevExpress.XtraEditors.XtraMessageBox.Show(
				"Search the hardware again? The current channel configuration will be replaced.",
				"NiDAQ",
				System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Exclamation);
			if (result == System.Windows.Forms.DialogResult.Yes)
			{
				SearchHardware();
			}
    	}
        private void SearchHardware()
        {

        	ProjectInfo project = Root as ProjectInfo;
			if (project == null) throw new Exception("Project not found");

			bool newmanager=!project.Repository.Managers.ContainsKey(NIDAQManager.TYPE);
			// The manager is created on demand so the lookup just below always finds an entry
			// under NIDAQManager.TYPE.
			if (newmanager) project.Repository.Managers.Add(NIDAQManager.TYPE,new NIDAQManager());

        	NIDAQManager manager=project.Repository.Managers[NIDAQManager.TYPE] as NIDAQManager;

            // The list is built from scratch, so channels from the earlier config that were not
            // found again are dropped.
            List<DAQChannel> channels = new List<DAQChannel>();

            //AODAQChannel
            string[] aophysicalChannels=DaqSystem.Local.GetPhysicalChannels (PhysicalChannelTypes.AO, PhysicalChannelAccess.External);
            foreach (string aophysicalChannel in aophysicalChannels )
            {
                AODAQChannel aochannel = new AODAQChannel();
                aochannel.Name = aophysicalChannel;
                aochannel.Direction = SmartCore.Direction.Output;
                channels.Add(aochannel);
            }

            //AIDAQChannel
            string[] aiphysicalChannels=DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.AI, PhysicalChannelAccess.External);
            foreach (string aiphysicalChannel in aiphysicalChannels )
            {
                AIDAQChannel aichannel = new AIDAQChannel();
                aichannel.Name = aiphysicalChannel;
                aichannel.Direction = SmartCore.Direction.Input;
                channels.Add(aichannel);
            }

            //DIDAQChannel
            string[] diphysicalChannels=DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.DILine, PhysicalChannelAccess.External);
            foreach (string diphysicalChannel in diphysicalChannels )
            {
                IODAQChannel dichannel = new IODAQChannel();
                dichannel.Name = diphysicalChannel;
                dichannel.Direction = SmartCore.Direction.Input;
                channels.Add(dichannel);
                
            }

            //DODAQChannel
            string[] dophysicalChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.DOLine, PhysicalChannelAccess.External);
            foreach (string dophysicalChannel in dophysicalChannels)
            {
                IODAQChannel dochannel = new IODAQChannel();
                dochannel.Name = dophysicalChannel;
                dochannel.Direction = SmartCore.Direction.Output;
                channels.Add(dochannel);
            }

            //CIDAQChannel
            string[] ciphysicalChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.CI, PhysicalChannelAccess.External);
            foreach (string ciphysicalChannel in ciphysicalChannels)
            {
                CIDAQChannel cichannel = new CIDAQChannel();
                cichannel.Name = ciphysicalChannel;
                cichannel.Direction = SmartCore.Direction.Input;
                channels.Add(cichannel);
            }

            //CODAQChannel
            string[] cophysicalChannels = DaqSystem.Local.GetPhysicalChannels(PhysicalChannelTypes.CO, PhysicalChannelAccess.External);
            foreach (string cophysicalChannel in cophysicalChannels)
            {
                CODAQChannel cochannel = new CODAQChannel();
                cochannel.Name = cophysicalChannel;
                cochannel.Direction = SmartCore.Direction.Output;
                channels.Add(cochannel);
            }
            
            // This replaces the whole list, so any edits to the previous channels are lost.
            Config.Channels = channels;
			manager.AddModel(this.Text,Config);

			XMLParser<DAQConfig> parser= new XMLParser<DAQConfig>();
			// The config is saved to FullName so the next Validate loads this file instead of
			// scanning again.
			parser.Save(this.FullName, Config);

			// An existing engine is reused and pointed back at this node, so a rescan does not
			// create a second engine.
			if (Engine == null)
			{
				Engine = new NIDAQEngine(this);
			}
			else
			{
				Engine.TargetInfo = this;
			}
        }

		public override void Validate()
		{
			base.Validate();

            ProjectInfo project = Root as ProjectInfo;
			if (project == null) throw new Exception("Project not found");

            bool newmanager=!project.Repository.Managers.ContainsKey(NIDAQManager.TYPE);
			
			// The manager is ensured before the engine check, so it exists even when validation
			// then throws.
			if (newmanager) project.Repository.Managers.Add(NIDAQManager.TYPE,new NIDAQManager());

			// Validation runs once per node. A second call throws because the first one set
			// Engine.
			if (Engine!=null) throw new Exception("Device is already validated");

			string filename = this.FullName;
			// With no saved file, SearchHardware scans, saves the file, registers the model and
			// creates the engine. With a file, the same steps happen using the loaded config, and
			// no scan is made.
			if(!System.IO.File.Exists(filename))
			{
				SearchHardware();
			}
			else
			{
				NIDAQManager manager=project.Repository.Managers[NIDAQManager.TYPE] as NIDAQManager;
				XMLParser<DAQConfig> parser= new XMLParser<DAQConfig>();
				Config= parser.Open(filename);
				manager.AddModel(this.Text,Config);
				Engine = new NIDAQEngine(this);
			}
			
			// Runs in both branches on whichever config is now current, the scanned one or the
			// loaded one.
			Config.Validate();
		}
    }
}
