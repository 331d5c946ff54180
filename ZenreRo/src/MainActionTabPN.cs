/*
 * Runs the part-number tab of the main form. It builds the tab's buttons and the list's
 * double-click actions. It also handles adding, modifying, viewing, copying and deleting part
 * numbers through one AddInDataBase form stored in m_Main.FormAdd. Each entry point first checks
 * that the part number exists, and for modify and delete also checks its workflow status, before
 * it opens a form or sends SQL. After a save, ActionOnRefreshPN recalculates the derived columns
 * of the saved row, and RefreshAllOpenedPNLists reloads the main list and every open window that
 * shows part data. Code that configures m_Main.FormAdd must run after AddPartNumber has replaced
 * it, or it acts on the previous form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Tools;
using GUI;
using ZenreRo.Properties;
using Tools.CustomMessage;
using STParamsButton = GUI.Params.STParamsButton;

using static Tools.ManageWorkflow;
using static Tools.MySQLRequestCreator;

namespace ZenreRo
{
	/// <summary>
	/// Holds no state of its own beyond the main form reference, so every action reads and writes
	/// the shared forms and parameters on MainForm.
	/// </summary>
	public class MainActionTabPN
	{
		/// <summary>
		/// Gives access to the database connection, parameters, the tab list and the FormAdd/Form*
		/// slots that the opened windows are stored in.
		/// </summary>
		private readonly MainForm m_Main;

		//========================PUBLIC METHODS================


		public MainActionTabPN( MainForm x_Main )
		{
			m_Main = x_Main;
		}

		//========================PRIVATE METHODS================
		private void AddPartNumber( GUI.NavigationButtons.SqlNavigationListParam x_sqlListNavParam, bool x_noOnAfterClosingAction = false, Action<AddInDataBase> x_addComponents = null )
		{
			// The schematic path box is added before any caller-supplied components, so fields
			// added by ModifyPN or ViewPartNumber appear after it.
			Action<AddInDataBase> l_initAction = ( x_a ) =>
			{
				// Schematic symbol access
				// Called here because Schematic lib can change
				x_a.AddPath( "Schematic Part", false, this.m_Main.Params.Applications.DefaultSchematicLibPath, false, true );

				// Null for a plain add, so only the schematic path is added in that case.
				x_addComponents?.Invoke( x_a );
			};

			// Replaces whatever form was in m_Main.FormAdd. The handlers and settings below, and
			// the caller's follow-up calls, all target this new instance.
			m_Main.FormAdd = new AddInDataBase( m_Main.DVPELEC, m_Main.Params.InsertFilterPartNumber, x_sqlListNavParam, l_initAction );

			// define refresh after closing with validation
			if( !x_noOnAfterClosingAction )
			{
				// CopyPN passes true here so that it can attach its own handler that carries the
				// copy mode and source PN; otherwise the refresh would run twice with different
				// modes.
				m_Main.FormAdd.OnAfterClosing += () =>
				{
					// Closing without sending to the database (cancel) skips the recalculation of
					// derived fields.
					if( m_Main.FormAdd.HasBeenSentToDB )
						ActionOnRefreshPN( MPNCopyMODE.None );
				};
			}

			// The default extra check requires Part Number and Part Type; CopyPN later overwrites
			// this with CopyPNCondition.
			m_Main.FormAdd.OnAdditionalCondition = this.CheckPNandPartType;
		}

		/// <summary>
		/// Checks are ordered as existence first, then workflow permission; either failure shows an
		/// error and opens nothing.
		/// </summary>
		public void ModifyPN( string x_PN )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_PN ) == false )
			{
				MessageBox.Show( "Part Number '" + x_PN + "' not found\nPlease select a Part Number or check if it exists", "Modify PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			// Check if the PN can be modified
			if( ManageWorkflow.IsModifyAllowed( ManageWorkflow.Type.PN, x_PN ) == ActionStatus.NotAllowed )
			{
				MessageBox.Show( "Impossible to Modify the PN '" + x_PN + "' from its current workflow status", "Modify PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			// Specific Modify Params
			int l_indexStart = 0;
			// l_indexStart is captured by the lambda, and the read-only loop below adds 0..2 to it
			// to reach the three status boxes added here.
			Action<AddInDataBase> l_initAction = ( x_a ) =>
			{
				// ECAD Status STATUS
				Association l_assECAD = ((SqlListParameters)m_Main.Params.SqlListPNDesign.Clone()).SqlList.Associations.First( x_as => x_as.Field1 == "ECAD Status" );
				// Field2 is set on a copy: on the shared Association it is the list's join key.
				l_assECAD.Field2 = "ECAD status";
				// The returned index is that of the ECAD box; the multi-source and workflow status
				// boxes are added right after it, so they sit at +1 and +2.
				l_indexStart = x_a.AddTextBoxWithParam( "", false, l_assECAD, true );
				// Multi-Source STATUS
				Association l_assMS = ((SqlListParameters)m_Main.Params.SqlListPNQuality.Clone()).SqlList.Associations.First( x_as => x_as.Field1 == "Multi-Source Status" );
				// Same copy-then-rename pattern as for ECAD Status, applied to the quality list's
				// association.
				l_assMS.Field2 = "Multi-source status";
				x_a.AddTextBoxWithParam( "", false, l_assMS, true );
				// Workflow
				Association l_assWorkflow = ((SqlListParameters)m_Main.Params.SqlListPNDesign.Clone()).SqlList.Associations.First( x_as => x_as.Field1 == "WorkflowStatus" );
				// Same pattern for the workflow status, taken again from a fresh clone of the
				// design list.
				l_assWorkflow.Field2 = "Workflow Status";
				x_a.AddTextBoxWithParam( "", false, l_assWorkflow, true );
				// Added without an association and after the three status boxes, so it falls
				// outside the 0..2 read-only range.
				x_a.AddTextBoxWithParam( "WorkflowUser$Workflow User:", false, null, false );

				// Called only after all extra text boxes exist, so the insert fields include them.
				x_a.InitInsertFields();

				// define refresh after closing with validation
				x_a.OnAfterClosing += () =>
				{
					// First modification by Tab PN and not Tab Stock after ECAD
					if( x_a.HasBeenSentToDB && ManageWorkflow.IsModifyAllowed( ManageWorkflow.Type.PN, x_PN ) == ActionStatus.AllowedWithStatusChange )
						ManageWorkflow.ChangeStatusToModifiedWithWarningMessageBox( ManageWorkflow.Type.PN, x_PN );
				};
			};

			//Open modify panel
			this.AddPartNumber( null, x_addComponents: l_initAction );

			// Set specific Part Number
			// Define status in readable
			for( int i = 0; i < 3; i++ )
			{
				// Locks exactly three boxes. For example, with l_indexStart = 5, boxes 5, 6 and 7
				// (ECAD, multi-source, workflow status) become read-only.
				m_Main.FormAdd.SetReadOnly( i + l_indexStart );
			}

			// Change to modify mode
			m_Main.FormAdd.ChangeMode( x_PN );

			// Disallow modifying the Primary Key
			m_Main.FormAdd.LockModify = true;
		}

		/// <summary>
		/// Serves as the form's additional condition. It returns false and shows an error when
		/// either the Part Number or the Part Type field is an empty string.
		/// </summary>
		private bool CheckPNandPartType()
		{
			bool l_bReturn = true;

			string l_strPN = m_Main.FormAdd.GetValue( "PartNumber", "Part Number" );
			if( l_strPN == "" || m_Main.FormAdd.GetValue( "PartType", "Part Type" ) == "" )
			{
				l_bReturn = false;
				MessageBox.Show( "Part Number and Part Type must be filled", "Add PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return l_bReturn;
		}

		/// <summary>
		/// Recalculates ECAD Status for every row in two writes. First, every row is set to 2. Then
		/// rows matched by the five restrictions are set to 1. Rows not matched therefore end at 2.
		/// The restrictions reuse the literal values that ActionOnRefreshPN tests for a single row.
		/// The wait cursor is restored only after both requests return.
		/// </summary>
		public static void ECADStatusAllUpdate( ManageDataBase x_db )
		{
			Tools.Utils.WaitCursor();
			// Set all to 'to do [2]'
			string l_strReq = "UPDATE `PartNumber` SET `ECAD Status`='2'";
			x_db.SendRequest( l_strReq, ManageDataBase.Access.ExclusiveWrite );

			// CreateCondition combines the five restrictions into one WHERE clause for the
			// UpdateTable request.
			l_strReq = UpdateTable( "PartNumber", new string[] { "ECAD Status=1" }, CreateCondition( new Condition[] {
				new Condition { Table = "PartNumber", Restriction = "Schematic Part=!L:\\CAPTURE_LIB\\" },
				new Condition { Table = "PartNumber", Restriction = "Schematic Part=!NONE" },
				new Condition { Table = "PartNumber", Restriction = "Schematic Part=!VOID" },
				new Condition { Table = "PartNumber", Restriction = "Case=!VOID" },
				new Condition { Table = "PartNumber", Restriction = "PCB_Footprint=!VOID" } },
				true ) );
			x_db.SendRequest( l_strReq, ManageDataBase.Access.ExclusiveWrite );
			Tools.Utils.DefaultCursor();
		}

		/// <summary>
		/// Does nothing for users without Update access. With access, derived fields are rewritten
		/// only when the current add form was sent to the database. The refresh of open lists runs
		/// in both cases.
		/// </summary>
		public void ActionOnRefreshPN( MPNCopyMODE x_TCopyMPN, string x_PNsource = null )
		{
			if( Global.UserAccess.Update )
			{
				if( m_Main.FormAdd?.HasBeenSentToDB == true )
				{
					// All values are read from the form as it stood at closing, not reloaded from
					// the database.
					string l_strCase = m_Main.FormAdd.GetValue( "Case", "Case" );
					string l_strSchematicPart = m_Main.FormAdd.GetValue( "PartNumber", "Schematic Part" );
					string l_strPN = m_Main.FormAdd.GetValue( "PartNumber", "Part Number" );
					// Footprint and alternate symbols come from the Case record, so a PN whose
					// Case is empty or unknown gets whatever DataCase returns for it.
					string l_strFootprint = m_Main.RequestSimplifier.DataCase( l_strCase, "Allegro_PCB_Footprint" );
					string l_strSymbol = m_Main.RequestSimplifier.DataCase( l_strCase, "ALT_SYMBOLS" );

					// Copie des MPNs
					if( x_TCopyMPN == MPNCopyMODE.Copy )
						this.CopyMPN( x_PNsource, l_strPN, false );
					else if( x_TCopyMPN == MPNCopyMODE.CopyNew )
						this.CopyMPN( x_PNsource, l_strPN, true );

					// Calcul the ECAD Status
					string l_strECADCompleted = "2";
					// ECAD Status becomes 1 only when Case, footprint and schematic part are all
					// non-empty and the schematic part is not one of the two placeholder literals.
					// For example, Case "0603" with a footprint but schematic part "NONE" stays at
					// 2.
					if( !string.IsNullOrEmpty( l_strCase ) &&
						 (!string.IsNullOrEmpty( l_strFootprint )) &&
						 (!string.IsNullOrEmpty( l_strSchematicPart )) &&
						 l_strSchematicPart != "L:\\CAPTURE_LIB\\" &&
						 l_strSchematicPart != "NONE" )
					{
						l_strECADCompleted = "1";
					}

					// Each entry is "Column=value"; UpdateTable turns the list into the SET part
					// of one request.
					List<string> l_lField = new List<string>();
					l_lField.Add( "PCB_Footprint" + "=" + l_strFootprint );
					l_lField.Add( "ALT_SYMBOLS" + "=" + l_strSymbol );
					l_lField.Add( $"ECAD Status={l_strECADCompleted}" );
					// The multi-source status is recomputed from the database for this PN rather
					// than taken from the form.
					l_lField.Add( "Multi-Source Status" + "=" + m_Main.RequestSimplifier.GetMultiSourceStatus( l_strPN ) );

					// Only a PN that is in ModifiedInternaly and has no workflow user yet gets the
					// current user assigned. "-1" is passed as a default to GetCurrentStatus.
					if( ManageWorkflow.GetCurrentStatus( ManageWorkflow.Type.PN, l_strPN, "-1" ) == ManageWorkflow.WorkflowStatus.ModifiedInternaly
						 && ManageWorkflow.GetCurrentUser( ManageWorkflow.Type.PN, l_strPN ) == "" )
					{
						l_lField.Add( "WorkflowUser" + "=" + Global.UserAccess.Username );

						// Set to Released if Type is PCB or PCBA
						ManageWorkflow.WorkflowStatus l_newWorkflowStatus = ManageWorkflow.WorkflowStatus.ModifiedInternaly;
						string l_strAdditionalAction = null;
						// The Part Type is read from the database, not the form. A type in this
						// list, or a PN beginning with "YEXT_", is moved straight to Released.
						string[] l_TPCBtypes = new string[] { "PCB", "PCB Stencil", "PCBA" };
						if( l_TPCBtypes.Contains( m_Main.RequestSimplifier.DataPartNumber( l_strPN, "Part Type" ) ) || l_strPN.StartsWith( "YEXT_" ) )
						{
							l_newWorkflowStatus = ManageWorkflow.WorkflowStatus.Released;
							l_lField.Add( $"WorkflowStatus={(int)ManageWorkflow.WorkflowStatus.Released}" );
							l_strAdditionalAction = "Automatic set from Part Type or PN YEXT";
						}

						// One log entry records the resulting status; the additional-action text
						// is non-null only in the automatic Released case.
						ManageWorkflow.LogAppend( ManageWorkflow.Type.PN, l_strPN, l_newWorkflowStatus, l_strAdditionalAction, "", "" );
					}

					// All derived columns, plus any workflow fields, are written in a single
					// update restricted to this Part Number.
					m_Main.DVPELEC.SendRequest( UpdateTable( "PartNumber", l_lField.ToArray(), CreateCondition( "PartNumber", "Part Number", l_strPN ) ), ManageDataBase.Access.Read );
				}

				// Refresh current PN
				//-------- set refresh of form PN ---------
				RefreshAllOpenedPNLists( m_Main );
			}
		}

		/// <summary>
		/// Static so other windows can trigger it. It refreshes the main PN list, then each open
		/// window of the listed types with that type's own refresh call and arguments. Windows of
		/// other types are left unchanged.
		/// </summary>
		public static void RefreshAllOpenedPNLists( MainForm x_main )
		{
			x_main.MTabPN.RefreshList();

			// Application.OpenForms lists only forms currently open, so closed windows cost
			// nothing.
			foreach( var it in Application.OpenForms.OfType<PNDetails>() )
			{
				it.InitData();
			}
			foreach( var it in Application.OpenForms.OfType<PNStockView>() )
			{
				it.RefreshAll();
			}
			foreach( var it in Application.OpenForms.OfType<SearchPNinPCBA>() )
			{
				it.RefreshList( "1" );
			}
			foreach( var it in Application.OpenForms.OfType<PCBADetails>() )
			{
				it.RefreshLists();
			}
			foreach( var it in Application.OpenForms.OfType<PCBAStockDetails>() )
			{
				it.UpdateParams( true );
			}
			foreach( var it in Application.OpenForms.OfType<ManufacturingOrder>() )
			{
				it.RefreshMfgList( false, true );
			}
			foreach( var it in Application.OpenForms.OfType<MPNDetails>() )
			{
				it.RefreshList();
			}
			foreach( var it in Application.OpenForms.OfType<PNCheckBox>() )
			{
				it.RefreshData( false );
			}
		}

		/// <summary>
		/// When the source exists, the add form is opened without the default closing handler. It
		/// is pre-filled from the source row, and Value and Short Description are prefixed with
		/// "Copied ". When the source does not exist, only an error is shown.
		/// </summary>
		private void CopyPN( string x_PNsource, MPNCopyMODE x_TCopyMPN )
		{
			// Check if the PNsource exist
			if( m_Main.RequestSimplifier.PNExist( x_PNsource ) )
			{
				AddPartNumber( null, true );
				// FillWithPK loads the source row before any SetValue, so the overrides below are
				// applied on top of the copied data.
				m_Main.FormAdd.FillWithPK( x_PNsource );
				// Switched off after the fill so later mode changes do not refill the fields over
				// the values set here.
				m_Main.FormAdd.AutoFillOnChangeMode = false;
				// The Part Number field is set to the literal "$Last" instead of keeping the
				// source PN.
				m_Main.FormAdd.SetValue( "PartNumber", "Part Number", "$Last" );
				m_Main.FormAdd.SetValue( "PartNumber", "Value", "Copied " + m_Main.FormAdd.GetValue( "PartNumber", "Value" ) );
				m_Main.FormAdd.SetValue( "PartNumber", "Short Description", "Copied " + m_Main.FormAdd.GetValue( "PartNumber", "Short Description" ) );

				// Replaces the default check so that an existing target PN asks for confirmation
				// before it is overwritten.
				m_Main.FormAdd.OnAdditionalCondition = this.CopyPNCondition;
				// The copy mode and source PN are captured here, so ActionOnRefreshPN can copy or
				// duplicate MPNs after a successful save.
				m_Main.FormAdd.OnAfterClosing += () =>
				{
					if( m_Main.FormAdd.HasBeenSentToDB )
						ActionOnRefreshPN( x_TCopyMPN, x_PNsource );
				};
			}
			else
			{
				MessageBox.Show( "Part Number source '" + x_PNsource + "' not found\nPlease select a Part Number or check if it exists", "Copy PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// When both required fields are filled and the entered PN already exists, the result is
		/// the user's OK/Cancel answer to the overwrite warning.
		/// </summary>
		private bool CopyPNCondition()
		{
			bool l_bReturn = true;

			if( CheckPNandPartType() )
			{
				string l_strPN = m_Main.FormAdd.GetValue( "PartNumber", "Part Number" );
				if( m_Main.RequestSimplifier.PNExist( l_strPN ) )
					l_bReturn = MessageBox.Show( "WARNING: The PN " + l_strPN + " already exist, are you sure you want to replace it with this new data ?", "Copy PN", MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK;
			}

			return l_bReturn;
		}

		/// <summary>
		/// Blocks deletion in this order: unknown PN, PN with attached MPNs, workflow status
		/// NotAllowed. Only after these checks is the user asked to confirm.
		/// </summary>
		public void DeletePN( string x_PN )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_PN ) == false )
			{
				MessageBox.Show( "Part Number '" + x_PN + "' not found\nPlease select a Part Number or check if it exists", "Delete PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			// Check if linked PCBAs
			string[] l_strlPCBAs = m_Main.RequestSimplifier.GetMfrPartNumberID( x_PN );
			if( l_strlPCBAs.Length > 0 )
			{
				MessageDetails.Show( "Delete PN", $"You can't delete this PN '{x_PN}' because it has {l_strlPCBAs.Length} attached MPNs", l_strlPCBAs );
				return;
			}

			// Check if the PN can be deleted
			ManageWorkflow.ActionStatus l_deleteIsAllowed = ManageWorkflow.IsDeleteAllowed( ManageWorkflow.Type.PN, x_PN );
			if( l_deleteIsAllowed == ManageWorkflow.ActionStatus.NotAllowed )
			{
				MessageBox.Show( "Impossible to Delete the PN '" + x_PN + "' from its current workflow status", "Delete PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			// Allowed means a real delete. Any other permitted status only moves the PN to 'To Be
			// Deleted'. The same text is used in both the question and the caption.
			string l_strActioninfo = l_deleteIsAllowed == ManageWorkflow.ActionStatus.Allowed ? "delete" : "set to 'To Be Deleted'";
			if( MessageBox.Show( $"Do you want to {l_strActioninfo} the PN [{x_PN}]"
				, $"{l_strActioninfo} PN", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
			{
				if( l_deleteIsAllowed == ManageWorkflow.ActionStatus.Allowed )
				{
					// The workflow log gets the Deleted entry first and is then renamed, so the
					// entry is also moved under the new name. For example, PN "R100" becomes
					// "DEL_R100".
					ManageWorkflow.LogAppend( ManageWorkflow.Type.PN, x_PN, ManageWorkflow.WorkflowStatus.Deleted );
					ManageWorkflow.RenameLogEntries( ManageWorkflow.Type.PN, x_PN, $"DEL_{x_PN}" );
					ManageWorkflow.SendMailToAllUsers( ManageWorkflow.Type.PN, x_PN, ManageWorkflow.WorkflowStatus.Deleted );

					// The row is removed only after the log and mail steps; the general log
					// entries are renamed to the same DEL_ name afterwards.
					m_Main.DVPELEC.SendRequest( DeleteTableRowFromFieldValue( "PartNumber", "Part Number=" + x_PN ), ManageDataBase.Access.ExclusiveWrite );
					ManageLog.RenameLogEntries( ManageLog.Type.PartNumber, x_PN, $"DEL_{x_PN}" );
				}
				else
				{
					ManageWorkflow.ChangeStatusWithMailToLib( ManageWorkflow.Type.PN, x_PN, WorkflowStatus.ToBeDeleted, true );
				}
				// Runs after either branch so that every open view drops or updates the PN.
				RefreshAllOpenedPNLists( m_Main );
			}
		}

		/// <summary>
		/// Returns false when either PN is missing or the destination already has MPNs; otherwise
		/// it returns true after showing a summary. When x_bCreateNewMPN is false, the source MPNs
		/// are attached to the destination. When it is true, a new copy of each MPN is inserted and
		/// attached instead. Only MPNs with an accepted purchasing and quality status are used.
		/// </summary>
		private bool CopyMPN( string x_PNsource, string x_PNdest, bool x_bCreateNewMPN )
		{
			var l_strMPNs = m_Main.RequestSimplifier.GetMfrPartNumberID( x_PNsource );
			int l_iExistPN = m_Main.RequestSimplifier.GetMfrPartNumberID( x_PNdest ).Length;

			// Check if the PNs are in the list
			if( !(m_Main.RequestSimplifier.PNExist( x_PNsource ) && m_Main.RequestSimplifier.PNExist( x_PNdest )) )
			{
				MessageBox.Show( "Source PN '" + x_PNsource + "' or Destination PN '" + x_PNdest + "' is not found while trying to attach or attach new MPN(s)", "Copy MPN", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}

			// Check if MPN(s) are already attached to the destination part number
			if( l_iExistPN > 0 )
			{
				MessageBox.Show( string.Format( "{0} MPN(s) already attached to this source PN '{1}'" +
				  "\nImpossible to Copy MPNs", l_iExistPN, x_PNsource ), "Copy MPN", MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return false;
			}

			// Ask user if it wants to also copy restricted MPN
			bool l_bWithRestricted = MessageBox.Show( "Do you want to copy also restricted MPNs ?", "Copy MPN", MessageBoxButtons.YesNo ) == DialogResult.Yes;
			int l_iCount = 0;
			string l_strReq = "";
			// The array is sized for every source MPN but filled from index 0 only for accepted
			// ones, so it holds one quantity per ID appended to l_strReq.
			string[] TQuantities = new string[l_strMPNs.Length];
			int l_iQuantitiesIndex = 0;
			for( int l_iAttachMPN = 0; l_iAttachMPN < l_strMPNs.Length; l_iAttachMPN++ )
			{
				string l_PQStatus = m_Main.RequestSimplifier.DataMfrPartNumber( l_strMPNs[l_iAttachMPN], "Purchasing & Quality Status" );
				// Accepts status "1", and also "4" when the user chose to include restricted MPNs.
				bool l_bAttach = (l_PQStatus == "1");
				if( l_bWithRestricted )
					l_bAttach = l_bAttach || (l_PQStatus == "4");
				// In attach mode, an MPN is skipped when PartNumberAssembly already has a row
				// linking it to the destination PN.
				if( x_bCreateNewMPN == false && l_bAttach && m_Main.DVPELEC.SendRequest( SelectAllInTable( "PartNumberAssembly", CreateCondition( "PartNumberAssembly", "Part Number", x_PNdest ) + " AND " + CreateCondition( "PartNumberAssembly", "Mfr Part Number ID", l_strMPNs[l_iAttachMPN] ) ), ManageDataBase.Access.Read ).Rows.Count <= 0 )
				{
					string l_strQuantity = m_Main.RequestSimplifier.GetQuantity( l_strMPNs[l_iAttachMPN], x_PNsource );
					// A missing or empty source quantity defaults to "1".
					if( string.IsNullOrEmpty( l_strQuantity ) )
						l_strQuantity = "1";

					// Exceptions from AttachMPN are swallowed. l_iCount grows only when the call
					// returns true, so the summary counts successful attachments.
					try
					{
						if( m_Main.m_ActPNDetails.AttachMPN( x_PNdest, l_strMPNs[l_iAttachMPN], l_strQuantity, false, false ) )
							l_iCount++;
					}
					catch
					{
						// ignored
					}
				}
				else if( x_bCreateNewMPN )
				{
					if( l_bAttach )
					{
						// IDs are joined with '|' so that one SELECT can fetch all accepted MPNs;
						// the trailing separator is trimmed later.
						l_strReq += l_strMPNs[l_iAttachMPN] + "|";

						string l_strQuantity = m_Main.RequestSimplifier.GetQuantity( l_strMPNs[l_iAttachMPN], x_PNsource );
						if( string.IsNullOrEmpty( l_strQuantity ) )
							l_strQuantity = "1";
						TQuantities[l_iQuantitiesIndex] = l_strQuantity;
						
						l_iQuantitiesIndex++;
					}
				}
			}

			if( x_bCreateNewMPN )
			{
				l_strReq = l_strReq.TrimEnd( '|' );

				// Quantities are matched to the returned rows by position, so the i-th row uses
				// the i-th quantity gathered above.
				var l_dtResult = m_Main.DVPELEC.SendRequest( SelectAllInTable( "MfrPartNumber", CreateCondition( "MfrPartNumber", "ID", l_strReq ) ), ManageDataBase.Access.Read );
				for( int l_iCreateMPN = 0; l_iCreateMPN < l_dtResult.Rows.Count; l_iCreateMPN++ )
				{
					// Each row is copied into a one-row table with the same schema, so
					// InsertInTable builds one insert per MPN.
					var l_dt = l_dtResult.Clone();
					l_dt.ImportRow( l_dtResult.Rows[l_iCreateMPN] );

					// Without the ID column the insert does not reuse the source ID; the value
					// returned by SendInsertRequest is used as the new MPN's ID.
					l_dt.Columns.Remove( "ID" );

					var l_strMPN = l_dt.Rows[0]["Mfr Item No"];
					// The new MPN's Mfr Item No is "Copied " followed by the source value, so it
					// is distinguishable from the original.
					l_dt.Rows[0]["Mfr Item No"] = "Copied " + l_strMPN;

					// New copies start in ModifiedInternaly and are owned by the current user, and
					// a matching workflow log entry is written.
					l_dt.Rows[0]["WorkflowUser"] = Global.UserAccess.Username;
					l_dt.Rows[0]["WorkflowStatus"] = (int)ManageWorkflow.WorkflowStatus.ModifiedInternaly;

					var l_strIdNewMPN = m_Main.DVPELEC.SendInsertRequest( InsertInTable( "MfrPartNumber", l_dt ), ManageDataBase.Access.ExclusiveWrite ).ToString();
					ManageWorkflow.LogAppend( ManageWorkflow.Type.MPN, l_strIdNewMPN, ManageWorkflow.WorkflowStatus.ModifiedInternaly, $"MPN [{m_Main.RequestSimplifier.DataMfrPartNumber( l_strIdNewMPN, "Mfr Item No" )}]", "", "" );

					try
					{
						if( m_Main.m_ActPNDetails.AttachMPN( x_PNdest, l_strIdNewMPN, TQuantities[l_iCreateMPN], false, false ) )
							l_iCount++;
					}
					catch
					{
						// ignored
					}
				}
				// Reports the number of created rows separately from the number attached, since
				// attachment can fail after the insert succeeded.
				MessageBox.Show( string.Format( "{0} MPN(s) created from PN '{1}' and {2} attached to PN '{3}'", l_dtResult.Rows.Count, x_PNsource, l_iCount, x_PNdest ), "Copy MPN", MessageBoxButtons.OK );
			}
			else
			{
				MessageBox.Show( string.Format( "{0} MPN(s) from PN '{1}' attached to PN '{2}'", l_iCount, x_PNsource, x_PNdest ), "Copy MPN", MessageBoxButtons.OK );
			}

			return true;
		}

		/// <summary>
		/// Opens the add form in view mode with the same three status boxes and workflow user box
		/// as ModifyPN. It leaves out the read-only loop and the workflow closing handler, and adds
		/// navigation over the given selection list by Part Number.
		/// </summary>
		public void ViewPartNumber( string x_strPartNumber, SqlList x_SqlSelectionList )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_strPartNumber ) )
			{
				Action<AddInDataBase> l_initAction = ( x_a ) =>
				{
					//Fill status
					//Pack textbox
					// ECAD Status STATUS
					Association l_assECAD = ((SqlListParameters)m_Main.Params.SqlListPNDesign.Clone()).SqlList.Associations.First( x_as => x_as.Field1 == "ECAD Status" );
					l_assECAD.Field2 = "ECAD status";
					x_a.AddTextBoxWithParam( "", false, l_assECAD, true );
					// Multi-Source STATUS
					Association l_assMS = ((SqlListParameters)m_Main.Params.SqlListPNQuality.Clone()).SqlList.Associations.First( x_as => x_as.Field1 == "Multi-Source Status" );
					l_assMS.Field2 = "Multi-source status";
					x_a.AddTextBoxWithParam( "", false, l_assMS, true );
					// Workflow
					Association l_assWorkflow = ((SqlListParameters)m_Main.Params.SqlListPNDesign.Clone()).SqlList.Associations.First( x_as => x_as.Field1 == "WorkflowStatus" );
					l_assWorkflow.Field2 = "Workflow Status";
					x_a.AddTextBoxWithParam( "", false, l_assWorkflow, true );
					x_a.AddTextBoxWithParam( "WorkflowUser$Workflow User:", false, null, false );

					x_a.InitInsertFields();
				};

				// The default closing refresh stays active here; it recalculates fields only if
				// the form reports it was sent to the database.
				AddPartNumber( new NavigationButtons.SqlNavigationListParam( x_SqlSelectionList, "Part Number" ), false, l_initAction );
				m_Main.FormAdd.SetViewMode( x_strPartNumber );
			}
			else
			{
				MessageBox.Show( $"Part Number '{x_strPartNumber}' not found\nPlease select a Part Number or check if it exists", "Delete PN", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Each of the four methods below opens one detail window only after PNExist succeeds. The
		/// window is stored in its own slot on the main form, and navigation is built from the
		/// selection list by Part Number. x_previousSize is passed through to the window.
		/// </summary>
		public void DoMatesDetails( string x_PN, SmartSqlList x_SqlSelectionList, bool x_previousSize = false )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_PN ) )
			{
				// Replaces the reference held in m_Main.FormMatesDetails.
				m_Main.FormMatesDetails = new MatesDetails( m_Main, x_PN, m_Main.Params.SqlListMatesDetails, new NavigationButtons.SqlNavigationListParam( x_SqlSelectionList, "Part Number" ), x_previousSize );
			}
			else
			{
				MessageBox.Show( "Part Number not found\nPlease select a PN or check if it exists", "MatesDetails", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public void PNDetails( string x_PN, SmartSqlList x_SqlSelectionList, bool x_previousSize = false )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_PN ) )
			{
				// Uses separate SQL list parameters for the stock and MPN grids.
				m_Main.FormPNDetails = new PNDetails( m_Main, m_Main.Params.SqlListPNDetailsStock, m_Main.Params.SqlListPNDetailsMPN, x_PN, new NavigationButtons.SqlNavigationListParam( x_SqlSelectionList, "Part Number" ), x_previousSize );
			}
			else
			{
				MessageBox.Show( "Part Number '" + x_PN + "' not found\nPlease select a Part Number or check if it exists", "PNDetails", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public void SearchPNinPCBA( string x_PN, SmartSqlList x_SqlSelectionList, bool x_previousSize = false )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_PN ) )
			{
				// Also passes the configured filter for this window.
				m_Main.FormSearchPNinPCBA = new SearchPNinPCBA( m_Main, x_PN, m_Main.Params.SqlListSearchPNinPCBA, new NavigationButtons.SqlNavigationListParam( x_SqlSelectionList, "Part Number" ), m_Main.Params.FilterSearchPNinPCBA, x_previousSize );
			}
			else
			{
				MessageBox.Show( "Part Number '" + x_PN + "' not found\nPlease select a Part Number or check if it exists", "SearchPNinPCBA", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		public void ViewStockPn( string x_PN, SmartSqlList x_SqlSelectionList, bool x_onOrder = false, CheckState x_reserved = CheckState.Indeterminate, int x_requiredQty = -1, bool x_previousSize = false )
		{
			// Check if the Part Number is in the list
			if( m_Main.RequestSimplifier.PNExist( x_PN ) )
			{
				// Stock, in-preparation, potential-return and on-order lists each get their own
				// parameters; the defaults mean no on-order filter, an indeterminate reserved
				// state and -1 as the required quantity.
				m_Main.FormViewStockPN = new PNStockView( m_Main, x_PN, m_Main.Params.SqlListStockDetailsStock, m_Main.Params.SqlListStockDetailsInPrep, m_Main.Params.SqlListStockDetailsPotRet, m_Main.Params.SqlListStockDetailsOnOrder, new NavigationButtons.SqlNavigationListParam( x_SqlSelectionList, "Part Number" ), x_onOrder, x_reserved, x_requiredQty, x_previousSize );
			}
			else
			{
				MessageBox.Show( "Part Number '" + x_PN + "' not found\nPlease select a Part Number or check if it exists", "SearchPNinPCBA", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		//========================PUBLIC METHODS================

		/// <summary>
		/// Initializes the button area in the screening of part numbers.
		/// </summary>
		/// <returns></returns>
		public List<STParamsButton> InitListPNTabButtonArea()
		{
			// Each button's action reads the selected row when clicked, not when the list is
			// built. The m_iIndex values run 0 to 14 in the order added.
			List<STParamsButton> l_Buttons = new List<STParamsButton>();

			l_Buttons.Add( new STParamsButton { m_ActButton = () => { this.AddPartNumber( null ); }, m_bEnable = true, m_iIndex = 0, m_strBtnText = "Add PN", m_strToolTipText = "Add a new PN", m_icon = Resources.Add } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { ModifyPN( m_Main.MTabPN.GetSelectedValue( "Part Number" ) ); }, m_bEnable = true, m_iIndex = 1, m_strBtnText = "Modify PN (C+DClic)", m_strToolTipText = "Modify the selected PN", m_icon = Resources.EditDoc } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { DeletePN( m_Main.MTabPN.GetSelectedValue( "Part Number" ) ); }, m_bEnable = true, m_iIndex = 2, m_strBtnText = "Delete PN", m_strToolTipText = "Delete the selected PN", m_icon = Resources.Remove } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { this.PNDetails( m_Main.MTabPN.GetSelectedValue( "Part Number" ), m_Main.MTabPN.GetList(), true ); }, m_bEnable = true, m_iIndex = 3, m_strBtnText = "View PN/MPNs (DClic)", m_strToolTipText = "View the MPN attached to the selected PN", m_relWidth = -10, m_icon = Resources.ViewMPN } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { ViewPartNumber( m_Main.MTabPN.GetSelectedValue( "Part Number" ), m_Main.MTabPN.GetList() ); }, m_bEnable = true, m_iIndex = 4, m_strBtnText = "View PN", m_strToolTipText = "View the selected PN properties", m_relWidth = -10, m_icon = Resources.ViewDoc } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { SearchPNinPCBA( m_Main.MTabPN.GetSelectedValue( "Part Number" ), m_Main.MTabPN.GetList(), true ); }, m_bEnable = true, m_iIndex = 5, m_strBtnText = "Associated PCBAs", m_strToolTipText = "Search all PCBAs containing the selected PN", m_relWidth = -10, m_icon = Resources.Find } );
			// These three buttons differ only in the MPNCopyMODE passed to CopyPN: None, Copy or
			// CopyNew.
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { this.CopyPN( m_Main.MTabPN.GetSelectedValue( "Part Number" ), MPNCopyMODE.None ); }, m_bEnable = true, m_iIndex = 6, m_strBtnText = "Copy PN", m_strToolTipText = "Copy the selected PN to a new one without its MPNs attached", m_relWidth = -8, m_icon = Resources.Copy } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { this.CopyPN( m_Main.MTabPN.GetSelectedValue( "Part Number" ), MPNCopyMODE.Copy ); }, m_bEnable = true, m_iIndex = 7, m_strBtnText = "Copy PN + MPNs", m_strToolTipText = "Copy the selected PN to a new one and attach the same MPNs of the source PN", m_relWidth = -8, m_icon = Resources.Copy } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { this.CopyPN( m_Main.MTabPN.GetSelectedValue( "Part Number" ), MPNCopyMODE.CopyNew ); }, m_bEnable = true, m_iIndex = 8, m_strBtnText = "Copy PN + new MPNs", m_strToolTipText = "Copy the selected PN to a new one, create new MPNs from those attached to the source PN and attached them to the new PN", m_relWidth = -8, m_icon = Resources.Copy } );
			// The three clipboard buttons each copy a different column of the selected row.
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { Tools.Utils.SafeClipboard( m_Main.MTabPN.GetSelectedValue( "Part Number" ) ); }, m_bEnable = true, m_iIndex = 9, m_strBtnText = "Clipboard PN", m_strToolTipText = "Copy the selected PN Name to the clipboard", m_relWidth = -15, m_icon = Resources.Clipboard } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { Tools.Utils.SafeClipboard( m_Main.MTabPN.GetSelectedValue( "Short Description" ) ); }, m_bEnable = true, m_iIndex = 10, m_strBtnText = "Clipboard Short Desc.", m_strToolTipText = "Copy the selected PN Short Description to the clipboard", m_relWidth = -15, m_icon = Resources.Clipboard } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { Tools.Utils.SafeClipboard( m_Main.MTabPN.GetSelectedValue( "Case" ) ); }, m_bEnable = true, m_iIndex = 11, m_strBtnText = "Clipboard Case", m_strToolTipText = "Copy the selected PN Case to the clipboard", m_relWidth = -15, m_icon = Resources.Clipboard } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { m_Main.m_ActTabCase.ViewCase( m_Main.MTabPN.GetSelectedValue( "Case" ), m_Main.MTabPN.GetList() ); }, m_bEnable = true, m_iIndex = 12, m_strBtnText = "View Case (S+DClic)", m_strToolTipText = "View the selected PN Case", m_icon = Resources.ViewCase } );

			l_Buttons.Add( new STParamsButton { m_ActButton = () => { ViewStockPn( m_Main.MTabPN.GetSelectedValue( "Part Number" ), m_Main.MTabPN.GetList(), false, CheckState.Indeterminate, -1, true ); }, m_bEnable = true, m_iIndex = 13, m_strBtnText = "Show stock", m_strToolTipText = "Show the selected PN stock", m_icon = Resources.Stock } );
			l_Buttons.Add( new STParamsButton { m_ActButton = () => { DoMatesDetails( m_Main.MTabPN.GetSelectedValue( "Part Number" ), m_Main.MTabPN.GetList(), true ); }, m_bEnable = true, m_iIndex = 14, m_strBtnText = "Mates With...", m_strToolTipText = "Show the Mates with PNs of the selected PN", m_icon = Resources.Plug } );			

			return (l_Buttons);
		}

		/// <summary>
		/// Initialisation for PN SQL list
		/// </summary>
		/// <returns></returns>
		public ActionSQlList InitActionSqlListMainPN()
		{
			// The three double-click handlers correspond to the labels shown on the buttons:
			// Ctrl+double-click modifies, a plain double-click opens PN details, and
			// Shift+double-click views the Case.
			ActionSQlList l_actionSqlListPN = new ActionSQlList();
			l_actionSqlListPN.m_ActDClickControlSqlList = () => { m_Main.m_ActTabPN.ModifyPN( m_Main.MTabPN.GetSelectedValue( "Part Number" ) ); };
			l_actionSqlListPN.m_ActDClickSqlList = () => { m_Main.m_ActTabPN.PNDetails( m_Main.MTabPN.GetSelectedValue( "Part Number" ), m_Main.MTabPN.GetList(), true ); };
			l_actionSqlListPN.m_ActDClickShiftSqlList = () => { m_Main.m_ActTabCase.ViewCase( m_Main.MTabPN.GetSelectedValue( "Case" ), m_Main.MTabPN.GetList() ); };
			return (l_actionSqlListPN);
		}
	}
}
