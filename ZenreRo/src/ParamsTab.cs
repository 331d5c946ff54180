using System.Collections.Generic;
using System;
using GUI.Params;
using Tools;

namespace ZenreRo
{
	/// <summary>
	/// Class which allows to sort paramers of differents tabs of our project
	/// </summary>
	public class ParamsTab
	{
        #region fields
        /// <summary>
        /// Never null after construction: the constructor replaces a null check with one returning
        /// true.
        /// </summary>
        private readonly Func<bool> m_onSizeChange;
		#endregion fields
		
		#region properties
		/// <summary>
		///Gets forms' filter parameters.
		/// </summary>
		public FilterParameters ParamsFilter { get; internal set; }

		/// <summary>
		/// Gets forms' list parameters.
		/// </summary>
		public SqlListParameters ParamsSqlList { get; internal set; }

		/// <summary>
		/// 	Gets tab's title.
		/// </summary>
		public string TabTitle { get; }

		/// <summary>
		/// Gets box's title.
		/// </summary>
		public string Title { get; }


		/// <summary>
		/// Gets number of buttons.
		/// </summary>
		public int NbButtons { get; }

		/// <summary>
		/// Gets buttons' parameters.
		/// </summary>
		public List<STParamsButton> ParamsButton  { get; }


		/// <summary>
		/// Gets the function to update only the concerned list on the tab.
		/// </summary>
		public Action OnRefresh { get; }

		/// <summary>
		/// Gets whether the tab's window size has changed.
		/// </summary>
		public bool SizeChange => m_onSizeChange();

		/// <summary>
		/// Gets array of text buttons
		/// </summary>
		public string[] RadioOption { get; }


		/// <summary>
		/// Gets action to do if a radio button has changed his state.
		/// </summary>
		public Action OnRadioButtonChanged { get; }
        #endregion properties

        #region constructors
        /// <summary>
        /// Only the size check gets a default; OnRefresh, RadioOption and OnRadioButtonChanged stay
        /// null when omitted, so callers must test them before use. NbButtons is stored as given
        /// and is not derived from the button list's count.
        /// </summary>
        public ParamsTab(FilterParameters x_paramsFilter, SqlListParameters x_paramsSqlList, List<STParamsButton> x_paramsButton,
		string x_title="Not initialized", 
		string x_tabTitle="Not initialized",
		int x_nbButtons=0,
		Action x_onRefresh=null,
		Func<bool> x_onSizeChange=null,
		string[] x_radioOption=null,
		Action x_onRadioButtonChanged=null)
		{
			NbButtons = x_nbButtons;
			ParamsFilter = x_paramsFilter;
			ParamsSqlList = x_paramsSqlList;
			ParamsButton = x_paramsButton;
			Title = x_title;
			TabTitle = x_tabTitle;
			OnRefresh = x_onRefresh;
			// A missing size check becomes one that always reports true, so SizeChange never
			// throws on a null delegate and callers treat an unknown size change as changed.
			m_onSizeChange = x_onSizeChange ?? (() => true);
			RadioOption = x_radioOption;
			OnRadioButtonChanged = x_onRadioButtonChanged ;
		}
        #endregion constructors
    }
}
