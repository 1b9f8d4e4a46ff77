<%@ Control Language="C#" %>
<%@ Register TagPrefix="wx" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Platform" %>
<%-- One employee (CompList "Employee"). --%>
<wx:GroupBox id="gbEmployee" runat="server" GroupBoxTitle="Employee">
  <wx:EditBox id="ebEmployeeID" runat="server" LabelText="Employee ID" Bind="Employee.EmployeeID" Enabled="false" />
  <wx:EditBox id="ebName" runat="server" LabelText="Name" Bind="Employee.Name" Enabled="false" />
  <wx:EditBox id="ebFirstName" runat="server" LabelText="First Name" Bind="Employee.Contact.Identity.FirstName" Enabled="false" />
  <wx:EditBox id="ebLastName" runat="server" LabelText="Last Name" Bind="Employee.Contact.Identity.LastName" Enabled="false" />
</wx:GroupBox>
