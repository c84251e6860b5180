<%@ Page Language="C#" AutoEventWireup="false" Inherits="TaskManagementMovementsWeekView" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Task management movements - week view</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" />
        <dx:ASPxDropDownEdit ID="ddNodes" runat="server">
            <DropDownWindowTemplate>
                <dx:ASPxTreeList ID="TreeDeps" runat="server" KeyFieldName="id" ParentFieldName="parentId">
                    <Columns>
                        <dx:TreeListDataColumn FieldName="name" />
                    </Columns>
                </dx:ASPxTreeList>
            </DropDownWindowTemplate>
        </dx:ASPxDropDownEdit>
        <dx:ASPxLabel ID="ASPxLabel3" runat="server" />
        <dx:ASPxDateEdit ID="ASPxDateEditWeek" runat="server" />
        <dx:ASPxButton ID="ASPxButton2" runat="server" OnClick="ASPxButtonConsult_Click" />
        <asp:ImageButton ID="ImageButtonXLS" runat="server" AlternateText="XLS" OnClick="ImageButtonXLS_Click" />
        <jm:Export ID="btnExport" runat="server" ExporterID="gridExport" Text="Export" />
        <dx:ASPxGridViewExporter ID="gridExport" runat="server" GridViewID="ASPxGridView1" OnRenderBrick="gridExport_RenderBrick" />
        <dx:ASPxGridView ID="ASPxGridView1" runat="server" OnHtmlRowPrepared="ASPxGridView1_HtmlRowPrepared">
            <Columns>
                <dx:GridViewDataColumn FieldName="number" />
                <dx:GridViewDataColumn FieldName="name" />
                <dx:GridViewDataColumn FieldName="date1" />
                <dx:GridViewDataColumn FieldName="movs1" />
                <dx:GridViewDataColumn FieldName="hours1" />
                <dx:GridViewDataColumn FieldName="tasks1" />
                <dx:GridViewDataColumn FieldName="date2" />
                <dx:GridViewDataColumn FieldName="movs2" />
                <dx:GridViewDataColumn FieldName="hours2" />
                <dx:GridViewDataColumn FieldName="tasks2" />
                <dx:GridViewDataColumn FieldName="date3" />
                <dx:GridViewDataColumn FieldName="movs3" />
                <dx:GridViewDataColumn FieldName="hours3" />
                <dx:GridViewDataColumn FieldName="tasks3" />
                <dx:GridViewDataColumn FieldName="date4" />
                <dx:GridViewDataColumn FieldName="movs4" />
                <dx:GridViewDataColumn FieldName="hours4" />
                <dx:GridViewDataColumn FieldName="tasks4" />
                <dx:GridViewDataColumn FieldName="date5" />
                <dx:GridViewDataColumn FieldName="movs5" />
                <dx:GridViewDataColumn FieldName="hours5" />
                <dx:GridViewDataColumn FieldName="tasks5" />
                <dx:GridViewDataColumn FieldName="date6" />
                <dx:GridViewDataColumn FieldName="movs6" />
                <dx:GridViewDataColumn FieldName="hours6" />
                <dx:GridViewDataColumn FieldName="tasks6" />
                <dx:GridViewDataColumn FieldName="date7" />
                <dx:GridViewDataColumn FieldName="movs7" />
                <dx:GridViewDataColumn FieldName="hours7" />
                <dx:GridViewDataColumn FieldName="tasks7" />
                <dx:GridViewDataColumn FieldName="Validate">
                    <DataItemTemplate>
                        <asp:Image ID="ImageApproved" runat="server" AlternateText="Approved" />
                        <asp:Image ID="ImageNotApproved" runat="server" AlternateText="Not approved" />
                        <asp:ImageButton ID="ButtonAprovar" runat="server" AlternateText="Validate" CommandArgument='<%# Eval("idWorkResume") %>' OnCommand="ButtonAprovar_Command" />
                        <asp:ImageButton ID="ButtonRecusar" runat="server" AlternateText="Refuse" ToolTip='<%# refuse %>' CommandArgument='<%# Eval("idWorkResume") %>' OnCommand="ButtonRecusar_Command" />
                    </DataItemTemplate>
                </dx:GridViewDataColumn>
            </Columns>
        </dx:ASPxGridView>
    </form>
</body>
</html>
