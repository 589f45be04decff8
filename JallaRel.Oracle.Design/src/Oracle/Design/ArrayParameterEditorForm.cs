/*
 * Edits an Oracle parameter value as a one-column grid when the parameter holds an array
 * (ArrayLength above zero) or is of type Array or Record, and otherwise hands off to the base
 * editor. CreateEditorControl, LoadValue and SaveValue each test that same three-way condition, so
 * they take matching branches. Each grid row pairs the display text with an OracleValueCell that
 * holds the raw value. Edits to the text go through table_ColumnChanging into the cell, and
 * SaveValue copies the cells' raw values back into the parameter by index.
 */
namespace JallaRel.Oracle.Design
{
	using System;
  using System.ComponentModel;
	using System.Windows.Forms;
  using System.Drawing;
  using System.Data;
	using System.Drawing.Design;
  using System.Drawing.Drawing2D;
  using System.ComponentModel.Design;
  using System.ComponentModel.Design.Serialization;
  using System.Collections.Generic;

  using JallaRel.Common;
  using JallaRel.Common.Design;

	class ArrayParameterEditorForm : ParameterValueEditorForm
	{
		private System.ComponentModel.Container components = null;
    /// <summary>
    /// Backing table for the grid; adding and removing rows is allowed only when
    /// CreateEditorControl enables it for Array and Record types.
    /// </summary>
    private DataTable table;
		/// <summary>
		/// Text shown and edited in the grid; DBNull here stands for a null element.
		/// </summary>
		private DataColumn stringVal;
    /// <summary>
    /// Holds the row's OracleValueCell; typed object so the cell itself is stored.
    /// </summary>
    private DataColumn nativeVal;
    private DataGrid grid;

		public ArrayParameterEditorForm(object aParameter) : 
			base(aParameter)
		{
      InitializeComponent();
      // Arrays of fixed length start locked against adding or deleting elements, and
      // CreateEditorControl unlocks this only for Array and Record.
      table.DefaultView.AllowDelete = false;
      table.DefaultView.AllowNew = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		protected override Control CreateEditorControl()
		{
      // Uses table and stringVal, so InitializeComponent must already have run.
      OracleDbType type = ((OracleParameter)parameter).OracleDbType;

      if (((OracleParameter)parameter).ArrayLength > 0 || 
          type == OracleDbType.Array || 
          type == OracleDbType.Record)
      {
        if (type == OracleDbType.Array || type == OracleDbType.Record)
        {
          table.DefaultView.AllowDelete = true;
          table.DefaultView.AllowNew = true;
        }
        grid = new DataGrid();
        grid.CaptionVisible = false;
        grid.ColumnHeadersVisible = false;
        DataGridTableStyle style = new DataGridTableStyle();
        // Must equal the TableName set in InitializeComponent, or the style is not matched to the
        // table.
        style.MappingName = "Table";
        style.GridColumnStyles.Add(new DataGridTextBoxColumn());
        style.GridColumnStyles[0].MappingName = stringVal.ColumnName;
        grid.TableStyles.Add(style);
        return grid;
      }
      else
        return base.CreateEditorControl();      
		}

		protected override void LoadValue()
		{
      OracleParameter p = (OracleParameter)parameter;
      OracleDbType type = ((OracleParameter)parameter).OracleDbType;

      if (p.ArrayLength > 0 || 
          type == OracleDbType.Array || 
          type == OracleDbType.Record)
      {
        // For an Array or Record with ArrayLength 0 the loop adds no rows, and the grid starts
        // empty.
        for (int i = 0; i < p.ArrayLength; i++) 
        {
          OracleValueCell val;
          if (p.Value != null)
          {
            val = new OracleValueCell(p.OracleDbType, p[i]);
            // DBNull elements are turned into null so the display and SaveValue treat both kinds
            // of empty alike.
            if (val.RawValue == System.DBNull.Value)
              val.RawValue = null;
          }
          else 
          {
            val = new OracleValueCell(p.OracleDbType, null);
          }

          DataRow row = table.NewRow();
          if (val.RawValue == null)
            row[stringVal] = System.DBNull.Value; 
          else  
            row[stringVal] = val.TextValue;
          row[nativeVal] = val;
          table.Rows.Add(row);
        }
        // The handlers are attached only after the initial fill, so loading rows does not run the
        // text-to-value conversion.
        table.ColumnChanged += new System.Data.DataColumnChangeEventHandler(this.table_ColumnChanged);
        table.ColumnChanging += new System.Data.DataColumnChangeEventHandler(this.table_ColumnChanging);

        grid.DataSource = table.DefaultView;
      } 
      else  
      {
        base.LoadValue();
      }
		}

    protected override void SaveValue()
    {
      OracleParameter p = (OracleParameter)parameter;
      OracleDbType type = ((OracleParameter)parameter).OracleDbType;

		  if (p.ArrayLength > 0 || 
        type == OracleDbType.Array || 
        type == OracleDbType.Record)
      {
        // A parameter that was null stays null while every cell is still null. For example, three
        // rows that are all null leave p untouched, while one filled row sets ArrayLength to 3
        // with two null elements.
        if (p.Value == null) 
        {
          bool isNull = true;
          foreach (DataRow row in table.Rows) 
          {
            if (((OracleValueCell)row[nativeVal]).RawValue != null) 
            {
              isNull = false;
              break;
            }
          }

          if (isNull) 
          {
            return;
          }
        }

        // Value is cleared before ArrayLength is resized and the elements are written by index.
        p.Value = null;
        p.ArrayLength = table.Rows.Count;

        for (int i = 0; i < table.Rows.Count; i++)
        {
          p[i] = ((OracleValueCell)table.Rows[i][nativeVal]).RawValue;
        }
      }
      else 
      {
        base.SaveValue();
      }
    }

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated (e);
			if (grid != null)
				grid.TableStyles[0].GridColumnStyles[0].Width = grid.Width - 39;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
      this.table = new System.Data.DataTable();
      this.stringVal = new System.Data.DataColumn();
      this.nativeVal = new System.Data.DataColumn();
      ((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
      this.SuspendLayout();
      // 
      // table
      // 
      this.table.Columns.AddRange(new System.Data.DataColumn[] {
                                                                 this.stringVal,
                                                                 this.nativeVal});
      this.table.TableName = "Table";
      // 
      // stringVal
      // 
      this.stringVal.ColumnName = "String Value";
      // 
      // nativeVal
      // 
      this.nativeVal.ColumnName = "Native Value";
      this.nativeVal.DataType = typeof(object);
      // 
      // ArrayParameterEditorForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.ClientSize = new System.Drawing.Size(556, 234);
      this.Name = "OracleParameterValueEditorForm";
      this.Resize += new System.EventHandler(this.ArrayParameterEditorForm_Resize);
      ((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
      this.ResumeLayout(false);

    }
		#endregion

    private void table_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
    {

    }

    private void table_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
    {
      if (e.Column == stringVal) 
      {
        OracleValueCell val;
		    // Rows added in the grid have no cell yet, so a Varchar2 cell is created for them.
		    if (Convert.IsDBNull(e.Row[nativeVal])) 
        {
          val = new OracleValueCell(OracleDbType.Varchar2, "");
          e.Row[nativeVal] = val;
        } 
        else 
        {
          val = (OracleValueCell)e.Row[nativeVal];
        }

        try 
        {
          if (e.ProposedValue == System.DBNull.Value)
            val.RawValue = null;
          else 
            val.TextValue = (string)e.ProposedValue;
        }
        catch(Exception Ex) 
        {
          MessageBox.Show(Ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
          e.ProposedValue = val.TextValue;
        }
      }
    }

    private void ArrayParameterEditorForm_Resize(object sender, System.EventArgs e)
    {
      // Keeps the single column's width tied to the grid's width; OnHandleCreated applies the same
      // rule once the handle exists.
      if (grid != null)
        grid.TableStyles[0].GridColumnStyles[0].Width = grid.Width - 39;
    }
  }
}
