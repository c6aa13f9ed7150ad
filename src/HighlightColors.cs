using System.Drawing;

using RCF = WelmeLio.Core.Forms;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	/// <summary>
	/// Holds a tranfer point for editting syntax highlighting colors.
	/// </summary>
	public class HighlightColors
	{
		#region Class Fields

		/// <summary>
		/// Each field holds one highlight category; the constructor seeds all four, so none is ever
		/// left as the empty Color.
		/// </summary>
		private Color m_clrCommands;
		private Color m_clrDataFields;
		private Color m_clrParamFields;
		private Color m_clrTempFields;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new transfer point.
		/// </summary>
		public HighlightColors()
		{
			// Seeding here means a fresh instance already holds the same values that the settings
			// reset writes.
			SetDefaults();
		}

		#endregion

		#region Class Properties

		/// <summary>
		/// Commands highlight color.
		/// </summary>
		public Color Commands
		{
			get
			{
				return m_clrCommands;
			}
			set
			{
				m_clrCommands = value;
			}
		}

		/// <summary>
		/// Data Fields highlight color.
		/// </summary>
		public Color DataFields
		{
			get
			{
				return m_clrDataFields;
			}
			set
			{
				m_clrDataFields = value;
			}
		}

		/// <summary>
		/// Parameter Fields highlight color.
		/// </summary>
		public Color ParamFields
		{
			get
			{
				return m_clrParamFields;
			}
			set
			{
				m_clrParamFields = value;
			}
		}

		/// <summary>
		/// Temp Fields highlight color.
		/// </summary>
		public Color TempFields
		{
			get
			{
				return m_clrTempFields;
			}
			set
			{
				m_clrTempFields = value;
			}
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// Sets the transfer point with the default colors.
		/// </summary>
		public void SetDefaults()
		{
			// These four values must stay in step with the fallbacks in
			// SettingStorage.Colors_LoadSettings and the values written by Colors_ResetSettings.
			m_clrCommands   = Color.Yellow;
			m_clrDataFields = Color.LightSkyBlue;
			m_clrParamFields = Color.Plum;
			m_clrTempFields = Color.PaleGreen;
		}

		#endregion
	}
}
