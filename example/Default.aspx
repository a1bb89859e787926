<%@ Page Language="C#" %>
<%@ Register TagPrefix="jr" Namespace="JalviRio.WebControls" Assembly="JalviRio.WebControls" %>
<html>
<body>
<form runat="server">
	<asp:TextBox ID="Date1" runat="server" />
	<jr:CUCalendar ID="cal1" TextBoxID="Date1" runat="server" />
	<br><br>
	<asp:TextBox ID="Date2" runat="server" />
	<jr:CUCalendar ID="cal2" TextBoxID="Date2" Expand="true" DateFormat="<dd>/<mm>/<yyyy>" MinYear="2000" MaxYear="2030" MainColor="#336699" Shadow="#999999" Alpha="90" runat="server" />
	<br><br><br><br><br><br><br><br><br><br><br><br>
	<asp:TextBox ID="Date3" runat="server" />
	<input type="button" id="Open3" value="..." onclick="cal3.Show(document.getElementById('Date3'))">
	<jr:CUCalendar ID="cal3" TextBoxID="Date3" Clicked="true" runat="server" />
</form>
</body>
</html>
