/*
 * Describes broker connection parameter sets, which come from one of two sources. The first is
 * attributes placed on a class, each attribute carrying one set. The second is an ini file in the
 * application's base directory, where each section becomes one set. BrokerParam exposes read-only
 * properties whose setters and constructor are internal, so only code in this assembly fills them.
 * The file attribute resolves its path and reads the whole file inside its own constructor.
 */
using System;
using System.Xml.Serialization;

namespace Core.BaseBroker.Attributes
{

	/// <summary>
	/// One named connection entry; every string property starts as an empty string, so ToString
	/// never prints null.
	/// </summary>
	public class BrokerParam
	{
		#region string Name{get;}

		public string Name { get; internal set; } = "";

		#endregion

		#region string Domain{get;}

		public string Domain { get; internal set; } = "";

		#endregion

		#region string Param1{get;}

		public string Param1 { get; internal set; } = "";

		#endregion

		#region string Param2{get;}

		public string Param2 { get; internal set; } = "";

		#endregion

		#region bool ReadOnly{get;}

		/// <summary>
		/// Defaults to true, so an entry stays read-only unless an ini section says otherwise;
		/// entries built by DefaultBrokerConnectAttribute always keep this default.
		/// </summary>
		public bool ReadOnly { get; internal set; } = true;

		#endregion

        #region bool Debug{get;}

        public bool Debug { get; internal set; } = false;

        #endregion


        internal BrokerParam()
		{
		}

		public override string ToString()
		{
			return string.Format("[{0}]: (Domain={1}, Param1={2}, Param2={3})", this.Name, this.Domain, this.Param1, this.Param2);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class DefaultBrokerConnectAttribute : Attribute
	{
		#region BrokerParam Param{get;}

		public BrokerParam Param
		{
			get
			{
				return this._param;
			}
		}

		#endregion

		private BrokerParam _param = new BrokerParam();

		/// <summary>
		/// param1 and param2 are optional and a null becomes an empty string, while name and domain
		/// are stored exactly as passed.
		/// </summary>
		public DefaultBrokerConnectAttribute(string name, string domain, string param1 = null, string param2 = null)
		{
			this._param.Name = name;
			this._param.Domain = domain;
			this._param.Param1 = param1 ?? "";
			this._param.Param2 = param2 ?? "";
		}

		public override string ToString()
		{
			return this._param.ToString();
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class DefaultBrokerConnectFileAttribute : Attribute
	{
		#region bool FileExists{get; private set;}

		public bool FileExists { get; private set; }

		#endregion

		#region string IniName{get; private set;}

		public string IniName { get; private set; } = "";

		#endregion

		#region BrokerParam[] Params{get;}

		public BrokerParam[] Params
		{
			get
			{
				// Hands out a new array each time, so callers cannot add to or remove from the
				// internal list.
				return this._params.ToArray();
			}
		}

		#endregion

		private System.Collections.Generic.List<BrokerParam> _params = new System.Collections.Generic.List<BrokerParam>();

		public DefaultBrokerConnectFileAttribute(string iniName)
		{
			// ".ini" is always appended and the path is based on the application base directory,
			// not the working directory, so "broker" resolves to "<base dir>/broker.ini".
			iniName = iniName + ".ini";
			this.IniName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, iniName);
			// A missing file raises no error: Params simply stays empty, and FileExists is how a
			// caller can tell.
			this.FileExists = System.IO.File.Exists(this.IniName);
			if (this.FileExists)
			{
				this.ReadFile();
			}
		}

		private void ReadFile()
		{
			IniTool.IniReader ini = new IniTool.IniReader();
			ini.Load(this.IniName);
			// Each section becomes one entry, in the reader's order; the section name becomes Name
			// and the "Host" key fills Domain.
			foreach (var section in ini.Content)
			{
				BrokerParam param = new BrokerParam();
				param.Name = section.Name;
				param.Domain = section.GetValue("Host") ?? "";
				param.Param1 = section.GetValue("Param1") ?? "";
				param.Param2 = section.GetValue("Param2") ?? "";
				bool r;
				// A missing or unparsable ReadOnly value falls back to true, and Debug likewise
				// falls back to false.
				param.ReadOnly = bool.TryParse(section.GetValue("ReadOnly") ?? "", out r) ? r : true;

                bool d;
                param.Debug = bool.TryParse(section.GetValue("Debug") ?? "", out d) ? d : false;
                this._params.Add(param);
			}
		}
	}
}
