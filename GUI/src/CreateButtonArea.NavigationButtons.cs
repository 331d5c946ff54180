namespace GUI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using GUI.Params;

    /// <summary>
    /// Class containing static functions for managing navigation between entries as well as providing initial button context
    /// </summary>
    public static class NavigationButtons
    {
        /// <summary>
        /// Button icons, filled by the program: 0 first, 1 last, 2 previous and 3 next.
        /// </summary>
        public static Icon[] IconArray { get; set; }

        /// <summary>
        /// Input parameters for navigation, allows support of SqlList
        /// </summary>
        public class SqlNavigationListParam
        {
            /// <summary>
            ///Default constructor
            ///</summary>
            ///<param name="x_navigationSourceList">SqlList used for navigation, use null for no navigation</param>
            ///<param name="x_columnIndex">SourceColumn index to retrieve the data</param>
            public SqlNavigationListParam
                       (SqlList  x_navigationSourceList = null
                       ,int     x_columnIndex           = 0
                       )
            {
                NavigationList  = x_navigationSourceList;
                ColumnIndex     = x_columnIndex;
                // An empty ColumnName tells GetData and the button actions to look up by
                // ColumnIndex.
                ColumnName      = "";
            }

            ///<summary>
            ///Constructor for source column name
            ///</summary>
            ///<param name="x_navigationSourceList">SqlList used for navigation, use null for no navigation</param>
            ///<param name="x_columnName">SourceColumn name to retrieve the data</param>
            public SqlNavigationListParam
                       (SqlList  x_navigationSourceList = null
                       ,string  x_columnName            = ""
                       )
            {
                NavigationList  = x_navigationSourceList;
                // -1 is never used as an index here, because a non-empty ColumnName routes lookups
                // by name. Passing an empty name to this constructor, however, would make lookups
                // use index -1.
                ColumnIndex     = -1;
                ColumnName      = x_columnName;
            }
            public SqlList NavigationList { get; }

            public int ColumnIndex { get; }

            public string ColumnName { get; }
        }

        /// <summary>
        /// Gets the current data as string
        /// </summary>
        /// <param name="x_navParams">navigation parameters</param>
        /// <returns>current data</returns>
        public static string GetData
                             (NavigationButtons.SqlNavigationListParam x_navParams
                             )
        {
            // Stays empty when there is no navigation list.
            string    dataString = "";

            if (x_navParams.NavigationList != null)
            {
                // Lookup is by name whenever ColumnName is non-empty, whichever constructor set
                // it.
                if (x_navParams.ColumnName == "")
                    dataString = x_navParams.NavigationList.GetData(x_navParams.ColumnIndex);
                else
                    dataString = x_navParams.NavigationList.GetData(x_navParams.ColumnName);
            }

            return dataString;
        }

        ///<summary>
        ///Static method ot initialize navigation buttons
        ///</summary>
        ///<param name="x_ActionWithString">Declared method which will take as input parameter a String</param>
        ///<param name="x_navParams">navigation parameters</param>
        ///<returns>List of 4 navigations buttons</returns>
        public static List<STParamsButton> Init
                                          (Action<string>                        x_ActionWithString
                                          ,NavigationButtons.SqlNavigationListParam x_navParams
                                          )
        {
            // The four navigation buttons take indices 0 to 3.
            return InitWithFirstIndex(x_ActionWithString, x_navParams, 0);
        }

        ///<summary>
        ///Static method ot initialize navigation buttons
        ///</summary>
        ///<param name="x_ActionWithString">Declared method which will take as input parameter a String</param>
        ///<param name="x_navParams">navigation parameters</param>
        ///<param name="x_iStartIndex">Index of the first button</param>
        ///<param name="x_relativeWidth">Relative width of the buttons compared to the base one</param>
        ///<returns>List of 4 navigations buttons</returns>
        public static List<STParamsButton> InitWithFirstIndex
                                          (Action<string>                        x_ActionWithString
                                          ,NavigationButtons.SqlNavigationListParam x_navParams
                                          ,int                                   x_iStartIndex
                                          ,int                                   x_relativeWidth = 0
                                          )
        {
            // Consecutive indices in the order Previous, Next, First, Last. A start of 4 gives 4,
            // 5, 6 and 7. With 3 buttons per column, the last one wraps into the next column.
            return InitWithIndexes(x_ActionWithString, x_navParams, x_iStartIndex, 1 + x_iStartIndex, 2 + x_iStartIndex, 3 + x_iStartIndex, x_relativeWidth);
        }

        ///<summary>
        ///Static method ot initialize navigation buttons
        ///</summary>
        ///<param name="x_ActionWithString">Declared method which will take as input parameter a String</param>
        ///<param name="x_navParams">navigation parameters</param>
        ///<param name="x_iIndexPrevious">Index of the previous button</param>
        ///<param name="x_iIndexNext">Index of the next buttons</param>
        ///<param name="x_iIndexFirst">Index of the first button</param>
        ///<param name="x_iIndexLast">Index of the last button</param>
        ///<param name="x_relativeWidth">Relative width of the buttons compared to the base one</param>
        ///<returns>List of 4 navigations buttons</returns>
        public static List<STParamsButton> InitWithIndexes
                     (Action<string>                        x_ActionWithString
                     ,NavigationButtons.SqlNavigationListParam x_navParams
                     ,int                                   x_iIndexPrevious
                     ,int                                   x_iIndexNext
                     ,int                                   x_iIndexFirst
                     ,int                                   x_iIndexLast
                     ,int                                   x_relativeWidth = 0
                     )
        {
            List<STParamsButton> SearchBtnList = new List<STParamsButton>();

            // Evaluated once here. The four buttons start enabled only when a list exists with
            // more than one row, because a single row or no list has nothing to step through. Rows
            // loaded later do not change this flag.
            bool navigationIsActiv = x_navParams.NavigationList != null && x_navParams.NavigationList.TotalRow > 1;

            // Each action fetches the value from the list and passes it to the callback, which
            // then shows that row.
            SearchBtnList.Add(new STParamsButton
            {
                m_ActButton     = () =>
                {
                    // The null check is kept because the enabled state can be changed after
                    // creation, for example through EnableAllButton.
                    if (x_navParams.NavigationList != null)
                    {
                        // Same column choice as GetData: an empty name uses the index.
                        if (x_navParams.ColumnName == "")
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetPreviousData(x_navParams.ColumnIndex));
                        else
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetPreviousData(x_navParams.ColumnName));
                    }
                }
               ,m_bEnable       = navigationIsActiv
               ,m_iIndex        = x_iIndexPrevious
               ,m_strBtnText    = "Previous"
               ,m_strToolTipText = "Go to the previous row of the list"
               ,m_relWidth      = x_relativeWidth
               ,m_icon          = IconArray[2]
            });

            SearchBtnList.Add(new STParamsButton
            {
                m_ActButton     = () =>
                {
                    if (x_navParams.NavigationList != null)
                    {
                        if (x_navParams.ColumnName == "")
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetNextData(x_navParams.ColumnIndex));
                        else
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetNextData(x_navParams.ColumnName));
                    }
                }
               ,m_bEnable       = navigationIsActiv
               ,m_iIndex        = x_iIndexNext
               ,m_strBtnText    = "Next"
               ,m_strToolTipText = "Go to the next row of the list"
               ,m_relWidth      = x_relativeWidth
               ,m_icon          = IconArray[3]
            });

            SearchBtnList.Add(new STParamsButton
            {
                m_ActButton     = () =>
                {
                    if( x_navParams.NavigationList != null)
                    {
                        if (x_navParams.ColumnName == "")
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetFirstData(x_navParams.ColumnIndex));
                        else
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetFirstData(x_navParams.ColumnName));
                    }
                }
               ,m_bEnable       = navigationIsActiv
               ,m_iIndex        = x_iIndexFirst
               ,m_strBtnText    = "First"
               ,m_strToolTipText = "Go to the first row of the list"
               ,m_relWidth      = x_relativeWidth
               ,m_icon          = IconArray[0]
            });

            SearchBtnList.Add(new STParamsButton
            {
                m_ActButton     = () =>
                {
                    if (x_navParams.NavigationList != null)
                    {
                        if (x_navParams.ColumnName == "")
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetLastData(x_navParams.ColumnIndex));
                        else
                            x_ActionWithString.Invoke(x_navParams.NavigationList.GetLastData(x_navParams.ColumnName));
                    }
                }
               ,m_bEnable       = navigationIsActiv
               ,m_iIndex        = x_iIndexLast
               ,m_strBtnText    = "Last"
               ,m_strToolTipText = "Go to the last row of the list"
               ,m_relWidth      = x_relativeWidth
               ,m_icon          = IconArray[1]
            });

            // The returned order is Previous, Next, First, Last. ChangeParameter places the
            // buttons by m_iIndex, but its AutoAlign step relies on this list order.
            return SearchBtnList;
        }
    }
}
