using System;
using System.Windows.Forms;
using BaseForms;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using System.Data;
using System.Diagnostics;
using SystemClass;
using BrironexControls;
using GeneralClass;

namespace ReportBase
{
    public partial class frmReportBase : frmBaseC1Form
    {
        /// <summary>
        /// Saved values are matched to ribbon items by item Name. Empty stored values, and controls
        /// whose IsSave is false, keep their current state.
        /// </summary>
        public void RestoreParameters()
        {
            // Builds the lookup key from RptName, then "Analysis" for ViewType 'A', "Preview" for
            // 'P' and nothing for any other value, then "Schedule" and the ScheduleID when in
            // schedule mode. Example: RptName "Sales", ViewType 'A', ScheduleReport true,
            // ScheduleID 7 gives "SalesAnalysisSchedule7"; with both schedule flags false the key
            // is just "SalesAnalysis".
            dsParameter = objwsGeneral.GetRptParameter(RptName + ((ViewType == 'A') ? "Analysis" : (ViewType == 'P') ? "Preview" : "") + ((ScheduleReport || ToScheduleReport) ? "Schedule" : "") + (((ScheduleReport || ToScheduleReport) && ScheduleID > 0) ? BrironexConvert.ToString(ScheduleID) : ""));
            // The fallback runs only when the first table exists but is empty and ScheduleID is
            // positive. It tries the Analysis key and then the Preview key, each time keeping the
            // same schedule suffix. If the result has no tables at all, no fallback is tried.
            if (dsParameter.Tables.Count > 0 && dsParameter.Tables[0].Rows.Count == 0 && ScheduleID > 0)
            {
                dsParameter = objwsGeneral.GetRptParameter(RptName + "Analysis" + ((ScheduleReport || ToScheduleReport) ? "Schedule" : "") + (((ScheduleReport || ToScheduleReport) && ScheduleID > 0) ? BrironexConvert.ToString(ScheduleID) : ""));
                if (dsParameter.Tables.Count > 0 && dsParameter.Tables[0].Rows.Count == 0 && ScheduleID > 0)
                {
                    dsParameter = objwsGeneral.GetRptParameter(RptName + "Preview" + ((ScheduleReport || ToScheduleReport) ? "Schedule" : "") + (((ScheduleReport || ToScheduleReport) && ScheduleID > 0) ? BrironexConvert.ToString(ScheduleID) : ""));
                }
            }
            // Nothing below runs unless some saved row was found, so controls keep their defaults
            // when no settings exist.
            if (dsParameter.Tables.Count > 0 && dsParameter.Tables[0].Rows.Count > 0)
            {
                // The tab is chosen before the items are restored. The non-multi-tab product
                // filter lookup further down depends on this SelectedTabIndex.
                DataRow[] foundRows = dsParameter.Tables[0].Select("ParameterName ='TabIndex'");
                if (foundRows.Length > 0)
                {
                    rbnBase.SelectedTabIndex = BrironexConvert.ToInt32(foundRows[0]["ParameterValue"]);
                }
                // Only visible tabs and visible groups are walked. Items in hidden ones are not
                // restored even if a saved value exists for them.
                foreach (RibbonTab _RibbonTab in rbnBase.Tabs)
                {
                    if (_RibbonTab.Visible)
                    {
                        foreach (RibbonGroup _RibbonGroup in _RibbonTab.Groups)
                        {
                            if (_RibbonGroup.Visible)
                            {
                                foreach (RibbonItem _RibbonItem in _RibbonGroup.Items)
                                {
                                    // Only the first row whose ParameterName equals the item's
                                    // Name is used.
                                    foundRows = dsParameter.Tables[0].Select("ParameterName ='" + _RibbonItem.Name + "'");
                                    if (foundRows.Length > 0)
                                    {
                                        if (_RibbonItem is BrironexRibbonCheckBox)
                                        {
                                            // This check repeats in every branch: skip an empty
                                            // stored string, and skip the control if its IsSave
                                            // flag is off.
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexRibbonCheckBox)_RibbonItem).IsSave)
                                            {
                                                ((BrironexRibbonCheckBox)_RibbonItem).Checked = BrironexConvert.ToBoolean(foundRows[0]["ParameterValue"]);
                                            }
                                        }
                                        else if (_RibbonItem is BrironexRibbonTextBox)
                                        {
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexRibbonTextBox)_RibbonItem).IsSave)
                                            {
                                                ((BrironexRibbonTextBox)_RibbonItem).Text = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                                            }
                                        }
                                        else if (_RibbonItem is BrironexRibbonComboBox)
                                        {
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexRibbonComboBox)_RibbonItem).IsSave)
                                            {
                                                ((BrironexRibbonComboBox)_RibbonItem).Text = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                                            }
                                        }
                                        else if (_RibbonItem is BrironexComboBoxHost)
                                        {
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexComboBoxHost)_RibbonItem).IsSave)
                                            {
                                                // The exact-type checks mean that subclasses of
                                                // these two hosts fall through to the ScheduleReport
                                                // branch. The drop-down is filled before the value
                                                // is assigned, so the stored value has a list entry
                                                // to match. For other combo hosts this happens only
                                                // under ScheduleReport, not under ToScheduleReport.
                                                if (_RibbonItem.GetType() == typeof(Trekker07.Custom_Controls.cboPrintFormatHost))
                                                {
                                                    ((Trekker07.Custom_Controls.cboPrintFormatHost)_RibbonItem).SetDropDown();
                                                }
                                                else if (_RibbonItem.GetType() == typeof(Trekker07.Custom_Controls.cboLocationHost))
                                                {
                                                    ((Trekker07.Custom_Controls.cboLocationHost)_RibbonItem).SetDropDown();
                                                }
                                                else if (ScheduleReport)
                                                {
                                                    ((BrironexComboBoxHost)_RibbonItem).SetDropDown();
                                                }
                                                // When ValueMember is set, the stored string is
                                                // treated as a key and goes through SelectedValue.
                                                // Otherwise it is assigned as the item itself
                                                // through SelectedItem.
                                                if (((BrironexComboBoxHost)_RibbonItem).ValueMember != "")
                                                {
                                                    ((BrironexComboBoxHost)_RibbonItem).SelectedValue = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                                                }
                                                else
                                                {
                                                    ((BrironexComboBoxHost)_RibbonItem).SelectedItem = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                                                }
                                            }
                                        }
                                        else if (_RibbonItem is BrironexRadioButtonHost)
                                        {
                                            // Radio buttons are restored like checkboxes. The
                                            // stored text must convert with
                                            // BrironexConvert.ToBoolean.
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexRadioButtonHost)_RibbonItem).IsSave)
                                            {
                                                ((BrironexRadioButtonHost)_RibbonItem).Checked = BrironexConvert.ToBoolean(foundRows[0]["ParameterValue"]);
                                            }
                                        }
                                        else if ((ScheduleReport || ToScheduleReport))
                                        {
                                            // Toggle-button pressed state is restored only when
                                            // one of the schedule flags is set and the item
                                            // matched none of the earlier types.
                                            if (_RibbonItem is BrironexRibbonToggleButton)
                                            {
                                                if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexRibbonToggleButton)_RibbonItem).IsSave)
                                                {
                                                    ((BrironexRibbonToggleButton)_RibbonItem).Pressed = BrironexConvert.ToBoolean(foundRows[0]["ParameterValue"]);
                                                }
                                            }
                                        }
                                        // This is a second if-chain, separate from the one above.
                                        // It is evaluated for every item that has a saved row,
                                        // whichever earlier branch ran.
                                        if (_RibbonItem is BrironexCheckBoxHost)
                                        {
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexCheckBoxHost)_RibbonItem).IsSave)
                                            {
                                                ((BrironexCheckBoxHost)_RibbonItem).Checked = BrironexConvert.ToBoolean(foundRows[0]["ParameterValue"]);
                                            }
                                        }
                                        else if (_RibbonItem is BrironexTextBoxHost)
                                        {
                                            if (BrironexConvert.ToString(foundRows[0]["ParameterValue"]) != string.Empty && ((BrironexTextBoxHost)_RibbonItem).IsSave)
                                            {
                                                ((BrironexTextBoxHost)_RibbonItem).Text = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The product filter trees are restored only in schedule mode, after all plain
                // ribbon values have been applied.
                if (ScheduleReport || ToScheduleReport)
                {
                    SystemClass.General.ParamStr tmpParamStr = null;
                    // Takes the first ParamList entry whose ControlType is "btnProductFilter".
                    // When there is none, this whole block is skipped.
                    tmpParamStr = ParamList.Find(x => x.ControlType == "btnProductFilter");
                    if (tmpParamStr != null)
                    {
                        Trekker07.Custom_Controls.btnProductFilterHost _btnFilter;
                        // Multi-tab reports locate the button through the tab recorded in
                        // ParamStr. Otherwise it is looked up on the currently selected tab, which
                        // the TabIndex restore above may have just changed.
                        if (IsMultiTab)
                        {
                            _btnFilter = ((Trekker07.Custom_Controls.btnProductFilterHost)this.rbnBase.Tabs[tmpParamStr.RibbonTab].Groups[tmpParamStr.RibbonGroup].Items[tmpParamStr.ControlName]);
                        }
                        else
                        {
                            _btnFilter = ((Trekker07.Custom_Controls.btnProductFilterHost)this.rbnBase.Tabs[this.rbnBase.SelectedTabIndex].Groups[tmpParamStr.RibbonGroup].Items[tmpParamStr.ControlName]);
                        }
                        // Filtered becomes true when any of the seven filter rows exists, even if
                        // its stored value is empty.
                        bool Filtered = false;
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='CategoryFilter'");
                        if (foundRows.Length > 0)
                        {
                            // Each tree value is copied as a string, so the format in which it was
                            // saved must match what the button expects.
                            _btnFilter.CategoryTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='MarketingFilter'");
                        if (foundRows.Length > 0)
                        {
                            _btnFilter.MarketingTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='BrandFilter'");
                        if (foundRows.Length > 0)
                        {
                            _btnFilter.BrandTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='AttributeFilter'");
                        if (foundRows.Length > 0)
                        {
                            _btnFilter.AttributeTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='ProductFilter'");
                        if (foundRows.Length > 0)
                        {
                            _btnFilter.ProductTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='StrengthFilter'");
                        if (foundRows.Length > 0)
                        {
                            _btnFilter.StrengthTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        foundRows = dsParameter.Tables[0].Select("ParameterName ='DescriptionFilter'");
                        if (foundRows.Length > 0)
                        {
                            _btnFilter.DescriptionTree = BrironexConvert.ToString(foundRows[0]["ParameterValue"]);
                            Filtered = true;
                        }
                        // SetFilter also runs when MarketingTree was already non-empty on the
                        // button, even if none of the filter rows were found.
                        if (Filtered || _btnFilter.MarketingTree != "")
                        {
                            _btnFilter.SetFilter();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toolbar and menu handlers pass false, and the Upload* methods below pass true. Elsewhere
        /// in this file that flag only selects the "NoDataUpld" or "NoDataExp" message key.
        /// </summary>
        public virtual void ExportExcelData(object sender, EventArgs e)
        {
            ExportUpLoadExcelData(false);
        }

        public virtual void ExportExcelxData(object sender, EventArgs e)
        {
            ExportUpLoadExcelxData(false);
        }

        public virtual void ExportTextData(object sender, EventArgs e)
        {

            ExportUpLoadTextData(false);
        }

        public virtual void ExportXmlData(object sender, EventArgs e)
        {
            ExportUpLoadXMLData(false);
        }

        public virtual void ExportRtfData(object sender, EventArgs e)
        {
            ExportUpLoadRTFData(false);
        }

        public virtual void ExportPDFData(object sender, EventArgs e)
        {
            ExportUpLoadPDFData(false);
        }

        public virtual void ExportHTMLData(object sender, EventArgs e)
        {
            ExportUpLoadHTMLData(false);
        }

        /// <summary>
        /// Event-handler overload that forwards to the parameterless AdvancedOptionData below.
        /// </summary>
        public virtual void AdvancedOptionData(object sender, EventArgs e)
        {
            AdvancedOptionData();
        }

        /// <summary>
        /// Entry point for code calls rather than events. It shares its implementation with the
        /// matching Export handler and differs only in the flag it passes.
        /// </summary>
        public virtual void UploadExcel()
        {
            ExportUpLoadExcelData(true);
        }

        public virtual void UploadExcelx()
        {
            ExportUpLoadExcelxData(true);
        }

        public virtual void UploadXML()
        {
            ExportUpLoadXMLData(true);
        }

        public virtual void UploadRTF()
        {
            ExportUpLoadRTFData(true);
        }

        public virtual void UploadPDF()
        {
            ExportUpLoadPDFData(true);
        }

        public virtual void UploadHTML()
        {
            ExportUpLoadHTMLData(true);
        }        

        /// <summary>
        /// The grid counts as having data only when DataSource is a DataSet (or subclass) whose
        /// first table has rows, a DataTable (or subclass) with rows, or a DataView whose
        /// underlying Table has rows. Any other source type leads to the no-data message.
        /// </summary>
        public virtual void ExportExcelData(BrironexFlexGrid dg, string SheetName, bool OpenExcel, bool IsFromUpload)
        {
            try
            {
                // A DataView is judged by its whole Table, not by the rows its filter shows. An
                // empty filtered view still passes when the table has rows.
                if (dg.DataSource != null && ((dg.DataSource.GetType().IsSubclassOf(typeof(DataSet)) || dg.DataSource.GetType() == typeof(DataSet)) && ((DataSet)dg.DataSource).Tables[0].Rows.Count > 0 ||
                    (dg.DataSource.GetType().IsSubclassOf(typeof(DataTable)) || dg.DataSource.GetType() == typeof(DataTable)) && ((DataTable)dg.DataSource).Rows.Count > 0 ||
                    dg.DataSource.GetType() == typeof(DataView) && ((DataView)dg.DataSource).Table.Rows.Count > 0))
                {
                    // The grid is adjusted for export here and put back by DesetGrid after saving.
                    // The catch block also calls DesetGrid so that a failed save does not leave
                    // the grid adjusted.
                    SetGridForExportToExcel(dg);
                    // ReportName is a form field. Once it has been filled from the window title,
                    // later exports reuse that value.
                    if (ReportName == "")
                    {
                        ReportName = this.Text;
                    }
                    // Slashes, colons and dots become spaces so the name is usable as a file name
                    // and no extra extension appears. Example: "Stock 01/02: Q1." becomes "Stock
                    // 01 02  Q1 ".
                    ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    // Every export of the same report goes to the same file in BRIRONEXTemp under
                    // the executable folder, so it overwrites the last one. Path keeps the most
                    // recent file.
                    Path = SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + ReportName + ".xls";

                    // IncludeFixedCells writes the header rows and columns, and VisibleOnly leaves
                    // out hidden rows and columns.
                    dg.SaveExcel(Path, SheetName, C1.Win.C1FlexGrid.FileFlags.IncludeFixedCells | C1.Win.C1FlexGrid.FileFlags.VisibleOnly);
                    // The caller chooses whether the file is opened. The PDF, XML, HTML and RTF
                    // exports below always open it.
                    if (OpenExcel)
                    {
                        Process.Start(Path);
                    }
                    DesetGrid(dg);
                }
                else
                {
                    // The title is the first 30 characters of the form text. Math.Min keeps
                    // Substring from throwing on shorter titles; a 12-character title is used
                    // whole.
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Wrapped in its own try with an empty catch, so a failure while restoring the
                    // grid cannot replace the original exception that gets reported next.
                    DesetGrid(dg);
                }
                catch { }
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportExcelData");
            }
        }

        /// <summary>
        /// Uses the same data check and naming as the Excel export but does not call
        /// SetGridForExportToExcel or DesetGrid, so the grid is exported as it currently looks.
        /// </summary>
        public virtual void ExportPdfData(BrironexFlexGrid dg, bool IsFromUpload)
        {
            try
            {
                if (dg.DataSource != null && ((dg.DataSource.GetType().IsSubclassOf(typeof(DataSet)) || dg.DataSource.GetType() == typeof(DataSet)) && ((DataSet)dg.DataSource).Tables[0].Rows.Count > 0 ||
                    (dg.DataSource.GetType().IsSubclassOf(typeof(DataTable)) || dg.DataSource.GetType() == typeof(DataTable)) && ((DataTable)dg.DataSource).Rows.Count > 0 ||
                    dg.DataSource.GetType() == typeof(DataView) && ((DataView)dg.DataSource).Table.Rows.Count > 0))
                {
                    if (ReportName == "")
                    {
                        ReportName = this.Text;
                    }
                    ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    Path = SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + ReportName + ".pdf";

                    dg.ExportToPdf(Path);
                    Process.Start(Path);
                }
                else
                {
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportPdfData");
            }
        }

        /// <summary>
        /// Works on a DataSet instead of a grid. The check passes if either the first or the second
        /// table has rows, so a DataSet whose first table is empty can still be written.
        /// </summary>
        public void ExportXmlData(DataSet ds, bool IsFromUpload)
        {
            try
            {
                if (ds != null && (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 || ds.Tables.Count > 1 && ds.Tables[1].Rows.Count > 0))
                {
                    if (ReportName == "")
                    {
                        ReportName = this.Text;
                    }
                    ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    Path = SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + ReportName + ".xml";

                    // WriteSchema puts the table schema into the file along with the data, so
                    // column types are kept in the XML.
                    ds.WriteXml(Path, XmlWriteMode.WriteSchema);
                    Process.Start(Path);
                }
                else
                {
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportXmlData");
            }
        }

        /// <summary>
        /// Same data check and file naming as the PDF export, with an .htm extension. The grid is
        /// not prepared beforehand.
        /// </summary>
        public void ExportHtmlData(BrironexFlexGrid dg, bool IsFromUpload)
        {
            try
            {
                if (dg.DataSource != null && ((dg.DataSource.GetType().IsSubclassOf(typeof(DataSet)) || dg.DataSource.GetType() == typeof(DataSet)) && ((DataSet)dg.DataSource).Tables[0].Rows.Count > 0 ||
                    (dg.DataSource.GetType().IsSubclassOf(typeof(DataTable)) || dg.DataSource.GetType() == typeof(DataTable)) && ((DataTable)dg.DataSource).Rows.Count > 0 ||
                    dg.DataSource.GetType() == typeof(DataView) && ((DataView)dg.DataSource).Table.Rows.Count > 0))
                {
                    if (ReportName == "")
                    {
                        ReportName = this.Text;
                    }
                    ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    Path = SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + ReportName + ".htm";

                    dg.ExportToHtml(Path);
                    Process.Start(Path);
                }
                else
                {
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportXmlData");
            }
        }

        /// <summary>
        /// Prepares the grid with the same SetGridForExportToExcel and DesetGrid pair as the Excel
        /// export, including the guarded restore in the catch block.
        /// </summary>
        public void ExportRtfData(BrironexFlexGrid dg, bool IsFromUpload)
        {
            try
            {
                if (dg.DataSource != null && ((dg.DataSource.GetType().IsSubclassOf(typeof(DataSet)) || dg.DataSource.GetType() == typeof(DataSet)) && ((DataSet)dg.DataSource).Tables[0].Rows.Count > 0 ||
                    (dg.DataSource.GetType().IsSubclassOf(typeof(DataTable)) || dg.DataSource.GetType() == typeof(DataTable)) && ((DataTable)dg.DataSource).Rows.Count > 0 ||
                    dg.DataSource.GetType() == typeof(DataView) && ((DataView)dg.DataSource).Table.Rows.Count > 0))
                {
                    SetGridForExportToExcel(dg);
                    if (ReportName == "")
                    {
                        ReportName = this.Text;
                    }
                    ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");
                    Path = SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + ReportName + ".rtf";

                    dg.ExportToRtf(Path);
                    Process.Start(Path);
                    DesetGrid(dg);
                }
                else
                {
                    GlobalError.Show(IsFromUpload ? "NoDataUpld" : "NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    DesetGrid(dg);
                }
                catch { }
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_ExportRtfData");
            }
        }

        /// <summary>
        /// This builds a .C1d Path and sets the save dialog filter. It acts only when the active
        /// control is exactly a BrironexFlexGrid, not a subclass, and does nothing otherwise.
        /// </summary>
        public void AdvancedOptionData()
        {
            try
            {
                // The filter and Path are set before the active-control check, so both change even
                // when the export itself does not run.
                dlgSave.Filter = "C1Document Files (*.C1d)|*.C1d";
                GetFileNameToExport(".C1d");

                // This is an exact type match, so a control derived from BrironexFlexGrid skips
                // the export without any message.
                if (this.ActiveControl.GetType() == typeof(BrironexFlexGrid))
                {
                    Object _DataObject = ((BrironexFlexGrid)this.ActiveControl).DataSource;
                    // For a DataSet source, rows are counted in the table named by the grid's
                    // DataMember, not in Tables[0]. If that name matches no table, the indexer
                    // returns null and the resulting exception goes to the catch handler below.
                    if (((BrironexFlexGrid)this.ActiveControl).DataSource != null && ((_DataObject.GetType().IsSubclassOf(typeof(DataSet)) || _DataObject.GetType() == typeof(DataSet)) && ((DataSet)(_DataObject)).Tables[((BrironexFlexGrid)this.ActiveControl).DataMember].Rows.Count > 0 ||
                        (_DataObject.GetType().IsSubclassOf(typeof(DataTable)) || _DataObject.GetType() == typeof(DataTable)) && ((DataTable)((BrironexFlexGrid)this.ActiveControl).DataSource).Rows.Count > 0 ||
                        _DataObject.GetType() == typeof(DataView) && ((DataView)_DataObject).Table.Rows.Count > 0))
                    {
                        ((BrironexFlexGrid)this.ActiveControl).ExportTo();
                        // The success message follows straight after ExportTo returns. Any
                        // exception from ExportTo skips it and goes to the catch handler.
                        GlobalError.Show("ExpSucc");
                    }
                    else
                    {
                        GlobalError.Show("NoDataExp", this.Text.Substring(0, Math.Min(this.Text.Length, 30)), MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalError.ErrorHandling("NtValid", ex, true, ex.Message, "frmReportbase_AdvancedOptionData");
            }
        }

        /// <summary>
        /// Applies the same ReportName defaulting, character replacement and BRIRONEXTemp path rule
        /// as the export methods above. It sets both the ReportName and Path fields, and Extension
        /// must include its leading dot.
        /// </summary>
        private void GetFileNameToExport(string Extension)
        {
            if (ReportName == "")
            {
                ReportName = this.Text;
            }
            ReportName = ReportName.Replace("/", " ").Replace(":", " ").Replace(".", " ");
            Path = SystemClass.General.gblstrExecutableDir + "\\BRIRONEXTemp\\" + ReportName + Extension;
        }
    }
}
