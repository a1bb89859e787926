/*
 * Implements a date-picker web control that binds to a TextBox on the same page and drives a
 * client-side JavaScript CUCalendar object. On load it finds the bound TextBox and fills it with
 * today's date in the configured format when it is empty. It then either wires focus and blur
 * handlers to show and hide the picker, or, in expanded mode, shrinks the box to zero size.
 * Rendering writes the shared script library once per page from an embedded resource. It then
 * writes a per-instance script that creates a JavaScript variable named after the control ID and
 * copies the format, year range and colour properties onto it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Resources;
using System.ComponentModel;
namespace JalviRio.WebControls{
	// 使用DefaultProperty特性指定缺省情况下将在属性窗口中加标黑线的属性
	[ToolboxData("<{0}:CUCalendar runat=server></{0}:CUCalendar>")]
    // 使用Description给控件添加说明
	[Description("JALVIRIO专用于Asp.net的日历选择器")]
	[DefaultProperty("TextBoxID")]
	[Designer(typeof(JalviRio.WebControls.CUCalendarDesigner))]
	[ParseChildren(false)]
	[PersistChildren(false)]
	public class CUCalendar : WebControl, INamingContainer
	{
		// 使用基于属性的编程，可以在属性窗口中用相应方式显示对应属性的含义
		[DefaultValue("未绑定")]
		[Bindable(true)]
		[Category("External")]
		[Description("与CUCalendar控件绑定的TextBox控件ID，必填")]
		public string TextBoxID{get{return (m_TextBoxID==""?"未绑定":m_TextBoxID);}set{m_TextBoxID=value;}}
		/// <summary>
		/// An empty string means unset, and the getter then returns a fixed placeholder, so OnLoad
		/// looks up that placeholder as an ID when nothing was assigned.
		/// </summary>
		private string m_TextBoxID="";

		// 使用基于属性的编程，可以在属性窗口中用相应方式显示对应属性的含义
		[Category("External")]
		[Bindable(true)]
		[DefaultValue(false)]
		[Description("是否需点击对象显示CUCalendar控件")]
		public bool Clicked{get{return m_Clicked;}set{m_Clicked=value;}}
		private bool m_Clicked=false;

		/// <summary>
		/// Angle brackets mark the date tokens for the client script; OnLoad strips them to build a
		/// .NET format string.
		/// </summary>
		[DefaultValue("<yyyy>-<mm>-<dd>")]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件的日期格式")]
		public string DateFormat{get{return (m_DateFormat==""?"<yyyy>-<mm>-<dd>":m_DateFormat);}set{m_DateFormat=value;}}
		private string m_DateFormat="";

		[DefaultValue("#666666")]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件的阴影颜色")]
		public string Shadow{get{return (m_Shadow==""?"#666666":m_Shadow);}set{m_Shadow=value;}}
		private string m_Shadow="";

		/// <summary>
		/// MinYear and MaxYear are kept as strings and written verbatim into the generated script,
		/// so no numeric check happens on the server.
		/// </summary>
		[DefaultValue("1900")]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件显示年的最小值")]
		public string MinYear{get{return (m_MinYear==""?"1900":m_MinYear);}set{m_MinYear=value;}}
		private string m_MinYear="";

		[DefaultValue("2100")]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件显示年的最大值")]
		public string MaxYear{get{return (m_MaxYear==""?"2100":m_MaxYear);}set{m_MaxYear=value;}}
		private string m_MaxYear="";

		[DefaultValue("100")]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件的透明度")]
		public string Alpha{get{return (m_Alpha==""?"100":m_Alpha);}set{m_Alpha=value;}}
		private string m_Alpha="";

		[DefaultValue("#FF0000")]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件的主题颜色")]
		public string MainColor{get{return (m_MainColor==""?"#FF0000":m_MainColor);}set{m_MainColor=value;}}
		private string m_MainColor="";

		[DefaultValue(false)]
		[Bindable(true)]
		[Browsable(true)]
		[Category("External")]
		[Description("CUCalendar控件展示，仍然需要绑定TextBox控件")]
		public bool Expand{get{return m_Expand;}set{m_Expand=value;}}
		private bool m_Expand=false;

		protected override void OnLoad(System.EventArgs e)
		{
			// The lookup searches the page, not this naming container; if nothing matches or the
			// match is not a TextBox, all wiring is skipped and only rendering runs.
			System.Web.UI.Control ctr = Page.FindControl(TextBoxID);
			if(ctr is TextBox)
			{
                // For example, <yyyy>-<mm>-<dd> becomes yyyy-MM-dd; every lowercase m is
                // uppercased because lowercase m means minutes in .NET format strings.
                string netDateFormat=DateFormat.Replace("<","");
                netDateFormat=netDateFormat.Replace(">","");
                netDateFormat=netDateFormat.Replace("m","M");
				//设置默认时间
				if(((TextBox)ctr).Text=="")((TextBox)ctr).Text = System.DateTime.Now.ToString(netDateFormat);
				
				// In expanded mode the picker stays open, so the box is shrunk instead of getting
				// handlers; with Clicked set, no handlers are attached here at all.
				if(!Expand)
				{
					if(!Clicked)
					{
						//实例CUCalendar控件和绑定时间对象变量，以获得触发事件
						((TextBox)ctr).Attributes.Add("onFocus",this.ID + ".Show(this)");
						((TextBox)ctr).Attributes.Add("onBlur",this.ID + ".Hidden()");
					}
				}
				else
				{
					((TextBox)ctr).Width	=System.Web.UI.WebControls.Unit.Parse("0");
					((TextBox)ctr).Height	=System.Web.UI.WebControls.Unit.Parse("0");
				}
			}
			base.OnLoad(e);
		}
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// The registry check and the empty registration only serve as a per-page flag, so the
			// first instance rendered writes the embedded library and the registered block itself
			// carries no script.
			if(!Page.IsClientScriptBlockRegistered("CUCalendarScript"))
			{
				writer.Write("\n<!------------------------------------------------------------------------------------------>\n");
				writer.Write("\n<!---- Copyright(c)2004-2008 JALVIRIO Co,ltd. Code by DEVELOPER.(developer@mail.example) ------>\n");
				writer.Write("\n<!------------------------------------------------------------------------------------------>\n");
				// The library text comes from the resource set with this name in the assembly that
				// declares the control's runtime type.
				ResourceManager rm = new ResourceManager("JalviRio.WebControls.CUCalendar",base.GetType().Assembly);
				writer.Write(rm.GetString("CUCalendarScript"));
				Page.RegisterClientScriptBlock("CUCalendarScript","");
			}
			writer.Write("\n<!----------------- JalviRio.CUCalendar Strat. ------------------->\n");
			string nl="\r\n";
			string jsbegin=nl;
			jsbegin		+=	"<script>" + nl;
			// The handler strings added in OnLoad call this global variable, whose name is the
			// control ID; the try/catch turns a failed setup into a browser status message.
			jsbegin		+=	"try{var " + this.ID + " = new CUCalendar(\"" + this.ID + "\");" + nl;
			jsbegin		+=	this.ID + ".DateFormat = \"" + this.DateFormat + "\";" + nl;
			jsbegin		+=	this.ID + ".MinYear = \"" + this.MinYear + "\";" + nl;
			jsbegin		+=	this.ID + ".MaxYear = \"" + this.MaxYear + "\";" + nl;

			jsbegin		+=	this.ID + ".MainColor = \"" + this.MainColor + "\";" + nl;
			jsbegin		+=	this.ID + ".Shadow = \"" + this.Shadow + "\";" + nl;
			jsbegin		+=	this.ID + ".Alpha = \"" + this.Alpha + "\";" + nl;
			
			jsbegin		+=	"}catch(e){status = \"Error to init CUCalendar\";}" + nl;
			jsbegin		+=	"</script>" + nl;

			writer.Write(jsbegin);
		}
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			string nl="\r\n";
			string jsend=nl;
			
			if(Expand)
			{	
				jsend+=nl;
				jsend+=	"<script>" + nl;
				// Waits 500 ms and then opens the picker against the element whose id equals
				// TextBoxID.
				jsend+=	"setTimeout('" + this.ID + ".Show(document.getElementById(\"" + this.TextBoxID + "\"))',500);" + nl;
				jsend+="</script>" + nl;
				writer.Write(jsend);
			}

			writer.Write("\n<!----------------- JalviRio.CUCalendar End. ------------------->\n");
		}
	}

	public class CUCalendarDesigner : ControlDesigner
	{
		public CUCalendarDesigner()
		{
		}
		public override string GetDesignTimeHtml()
		{
			// 它将被显示在页面设计器中.
			// 来个简单但很漂亮的Design? :)
			try
			{
				// Component is the control instance being designed; any failure while building the
				// preview falls through to the error override below.
				CUCalendar ctr	=	(CUCalendar) Component;
				return "<table style=\"border:1px solid #000000;font-size:12px;background-color:" + ctr.MainColor + ";\"><tr><td>日历控件：" + ctr.ID + "<br>绑定TextBox对象：" + ctr.TextBoxID + "</td></tr></table>";
			}
			catch (Exception e)
			{
				return GetErrorDesignTimeHtml(e);
			}
		}
		// 强制设计器在出现运行时错误生成将显示创建控件出错的HTML字符串
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			// Wraps the exception message in the designer's standard placeholder box.
			return CreatePlaceHolderDesignTimeHtml("创建控件出错 出错信息为：" + e.Message);
		}
	}
}
