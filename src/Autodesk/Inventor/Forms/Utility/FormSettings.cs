/*
 * Stores a form's location, size and window state as user-scoped settings under the name passed to
 * the constructor; each property reads and writes the base indexer by its own name.
 */
using System.Drawing;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Inventor.Forms.Utility
{
	public class FormSettings : ApplicationSettingsBase
	{
		public FormSettings(string formName)
			: base(formName)
		{
		}

		[UserScopedSettingAttribute(), 
		DefaultSettingValueAttribute("0,0")]
		public Point FormLocation
		{
			get
			{
				return (Point)this["FormLocation"];
			}
			set
			{
				this["FormLocation"] = value;
			}
		}

		[UserScopedSettingAttribute(), 
		DefaultSettingValueAttribute("0,0")]
		public System.Drawing.Size FormSize
		{
			get
			{
				return (System.Drawing.Size)this["FormSize"];
			}
			set
			{
				this["FormSize"] = value;
			}
		}

		/// <summary>
		/// "0" converts to FormWindowState.Normal.
		/// </summary>
		[UserScopedSettingAttribute(), 
		DefaultSettingValueAttribute("0")]
		public System.Windows.Forms.FormWindowState FormState
		{
			get
			{
				return (System.Windows.Forms.FormWindowState)this["FormState"];
			}
			set
			{
				this["FormState"] = value;
			}
		}
	}
}
