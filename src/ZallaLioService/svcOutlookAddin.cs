namespace WelveVex.ZallaLioService {

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42"), System.ComponentModel.DesignerCategoryAttribute("code"), System.Diagnostics.DebuggerStepThroughAttribute(), System.Web.Services.WebServiceBindingAttribute(Name = "svcOutlookAddinSoap", Namespace = "http://tempuri.org/")]
	public class svcOutlookAddin : System.Web.Services.Protocols.SoapHttpClientProtocol {

        private System.Threading.SendOrPostCallback LoginOperationCompleted;

        private System.Threading.SendOrPostCallback VersionNumberOperationCompleted;

        private System.Threading.SendOrPostCallback IsLicensedOperationCompleted;

        private System.Threading.SendOrPostCallback GetItemCountOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteContactOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteContactExOperationCompleted;

        private System.Threading.SendOrPostCallback AddContactOperationCompleted;

        private System.Threading.SendOrPostCallback AddContactExOperationCompleted;

        private System.Threading.SendOrPostCallback RequestContactListExOperationCompleted;

        private System.Threading.SendOrPostCallback RequestContactListOperationCompleted;

        private System.Threading.SendOrPostCallback GetContactOperationCompleted;

        private System.Threading.SendOrPostCallback GetContactExOperationCompleted;

        private System.Threading.SendOrPostCallback GetCalendarOperationCompleted;

        private System.Threading.SendOrPostCallback GetCalendarExOperationCompleted;

        private System.Threading.SendOrPostCallback RequestCalendarListOperationCompleted;

        private System.Threading.SendOrPostCallback RequestCalendarListExOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteCalendarOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteCalendarExOperationCompleted;

        private System.Threading.SendOrPostCallback AddCalendarOperationCompleted;

        private System.Threading.SendOrPostCallback AddCalendarExOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteTaskOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteTaskExOperationCompleted;

        private System.Threading.SendOrPostCallback AddTaskOperationCompleted;

        private System.Threading.SendOrPostCallback AddTaskExOperationCompleted;

        private System.Threading.SendOrPostCallback RequestTaskListOperationCompleted;

        private System.Threading.SendOrPostCallback RequestTaskListExOperationCompleted;

        private System.Threading.SendOrPostCallback GetTaskOperationCompleted;

        private System.Threading.SendOrPostCallback GetTaskExOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteNoteExOperationCompleted;

        private System.Threading.SendOrPostCallback AddNoteExOperationCompleted;

        private System.Threading.SendOrPostCallback RequestNoteListExOperationCompleted;

        private System.Threading.SendOrPostCallback GetNoteExOperationCompleted;

        private System.Threading.SendOrPostCallback GetUserFoldersOperationCompleted;

        private System.Threading.SendOrPostCallback FreeBusyOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

		public svcOutlookAddin() {
			this.Url = "http://sync-host.example/smweb3_1/services/svcOutlookAddin.asmx";
			if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
				this.UseDefaultCredentials = true;
				this.useDefaultCredentialsSetExplicitly = false;
			}
			else {
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}

		public new string Url {
			get {
				return base.Url;
			}
			set {
				if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
							&& (this.useDefaultCredentialsSetExplicitly == false)) 
							&& (this.IsLocalFileSystemWebService(value) == false))) {
					base.UseDefaultCredentials = false;
				}
				base.Url = value;
			}
		}

		public new bool UseDefaultCredentials {
			get {
				return base.UseDefaultCredentials;
			}
			set {
				base.UseDefaultCredentials = value;
				this.useDefaultCredentialsSetExplicitly = true;
			}
		}

		public event LoginCompletedEventHandler LoginCompleted;
		
        public event VersionNumberCompletedEventHandler VersionNumberCompleted;
		
        public event IsLicensedCompletedEventHandler IsLicensedCompleted;
		
        public event GetItemCountCompletedEventHandler GetItemCountCompleted;
		
        public event DeleteContactCompletedEventHandler DeleteContactCompleted;
        
        public event DeleteContactExCompletedEventHandler DeleteContactExCompleted;
		
        public event AddContactCompletedEventHandler AddContactCompleted;
        
        public event AddContactExCompletedEventHandler AddContactExCompleted;
		
        public event RequestContactListExCompletedEventHandler RequestContactListExCompleted;
		
        public event RequestContactListCompletedEventHandler RequestContactListCompleted;
		
        public event GetContactCompletedEventHandler GetContactCompleted;
        
        public event GetContactExCompletedEventHandler GetContactExCompleted;
        
        public event GetCalendarCompletedEventHandler GetCalendarCompleted;
        
        public event GetCalendarExCompletedEventHandler GetCalendarExCompleted;
        
        public event RequestCalendarListCompletedEventHandler RequestCalendarListCompleted;
		
        public event RequestCalendarListExCompletedEventHandler RequestCalendarListExCompleted;
		
        public event DeleteCalendarCompletedEventHandler DeleteCalendarCompleted;

        public event DeleteCalendarExCompletedEventHandler DeleteCalendarExCompleted;
		
        public event AddCalendarCompletedEventHandler AddCalendarCompleted;
        
        public event AddCalendarExCompletedEventHandler AddCalendarExCompleted;
		
        public event DeleteTaskCompletedEventHandler DeleteTaskCompleted;
		
        public event DeleteTaskExCompletedEventHandler DeleteTaskExCompleted;
		
        public event AddTaskCompletedEventHandler AddTaskCompleted;
        
        public event AddTaskExCompletedEventHandler AddTaskExCompleted;
		
        public event RequestTaskListCompletedEventHandler RequestTaskListCompleted;
		
        public event RequestTaskListExCompletedEventHandler RequestTaskListExCompleted;
		
        public event GetTaskCompletedEventHandler GetTaskCompleted;
        
        public event GetTaskExCompletedEventHandler GetTaskExCompleted;
        
        public event DeleteNoteExCompletedEventHandler DeleteNoteExCompleted;
		
        public event AddNoteExCompletedEventHandler AddNoteExCompleted;
		
        public event RequestNoteListExCompletedEventHandler RequestNoteListExCompleted;
		
        public event GetNoteExCompletedEventHandler GetNoteExCompleted;
		
        public event GetUserFoldersCompletedEventHandler GetUserFoldersCompleted;

        public event FreeBusyCompletedEventHandler FreeBusyCompleted;
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Login", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult Login(string AuthUserName, string AuthPassword) {
			object[] results = this.Invoke("Login", new object[] {
                        AuthUserName,
                        AuthPassword});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginLogin(string AuthUserName, string AuthPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("Login", new object[] {
                        AuthUserName,
                        AuthPassword}, callback, asyncState);
		}

		public GenericResult EndLogin(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void LoginAsync(string AuthUserName, string AuthPassword) {
			this.LoginAsync(AuthUserName, AuthPassword, null);
		}
		
		public void LoginAsync(string AuthUserName, string AuthPassword, object userState) {
			if ((this.LoginOperationCompleted == null)) {
				this.LoginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginOperationCompleted);
			}
			this.InvokeAsync("Login", new object[] {
                        AuthUserName,
                        AuthPassword}, this.LoginOperationCompleted, userState);
		}

		private void OnLoginOperationCompleted(object arg) {
			if ((this.LoginCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.LoginCompleted(this, new LoginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/VersionNumber", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public string VersionNumber() {
			object[] results = this.Invoke("VersionNumber", new object[0]);
			return ((string)(results[0]));
		}

		public System.IAsyncResult BeginVersionNumber(System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("VersionNumber", new object[0], callback, asyncState);
		}
		
		public string EndVersionNumber(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((string)(results[0]));
		}
		
		public void VersionNumberAsync() {
			this.VersionNumberAsync(null);
		}
		
		public void VersionNumberAsync(object userState) {
			if ((this.VersionNumberOperationCompleted == null)) {
				this.VersionNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVersionNumberOperationCompleted);
			}
			this.InvokeAsync("VersionNumber", new object[0], this.VersionNumberOperationCompleted, userState);
		}

		private void OnVersionNumberOperationCompleted(object arg) {
			if ((this.VersionNumberCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.VersionNumberCompleted(this, new VersionNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IsLicensed", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public LicenseResult IsLicensed(string AuthUserName, string AuthPassword, string productID, string versionNumber) {
			object[] results = this.Invoke("IsLicensed", new object[] {
                        AuthUserName,
                        AuthPassword,
                        productID,
                        versionNumber});
			return ((LicenseResult)(results[0]));
		}
		
		public System.IAsyncResult BeginIsLicensed(string AuthUserName, string AuthPassword, string productID, string versionNumber, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("IsLicensed", new object[] {
                        AuthUserName,
                        AuthPassword,
                        productID,
                        versionNumber}, callback, asyncState);
		}

		public LicenseResult EndIsLicensed(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((LicenseResult)(results[0]));
		}
		
		public void IsLicensedAsync(string AuthUserName, string AuthPassword, string productID, string versionNumber) {
			this.IsLicensedAsync(AuthUserName, AuthPassword, productID, versionNumber, null);
		}

		public void IsLicensedAsync(string AuthUserName, string AuthPassword, string productID, string versionNumber, object userState) {
			if ((this.IsLicensedOperationCompleted == null)) {
				this.IsLicensedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsLicensedOperationCompleted);
			}
			this.InvokeAsync("IsLicensed", new object[] {
                        AuthUserName,
                        AuthPassword,
                        productID,
                        versionNumber}, this.IsLicensedOperationCompleted, userState);
		}

		private void OnIsLicensedOperationCompleted(object arg) {
			if ((this.IsLicensedCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.IsLicensedCompleted(this, new IsLicensedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetItemCount", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CountResult GetItemCount(string AuthUserName, string AuthPassword) {
			object[] results = this.Invoke("GetItemCount", new object[] {
                        AuthUserName,
                        AuthPassword});
			return ((CountResult)(results[0]));
		}

		public System.IAsyncResult BeginGetItemCount(string AuthUserName, string AuthPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetItemCount", new object[] {
                        AuthUserName,
                        AuthPassword}, callback, asyncState);
		}
		
		public CountResult EndGetItemCount(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((CountResult)(results[0]));
		}
		
		public void GetItemCountAsync(string AuthUserName, string AuthPassword) {
			this.GetItemCountAsync(AuthUserName, AuthPassword, null);
		}
		
		public void GetItemCountAsync(string AuthUserName, string AuthPassword, object userState) {
			if ((this.GetItemCountOperationCompleted == null)) {
				this.GetItemCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetItemCountOperationCompleted);
			}
			this.InvokeAsync("GetItemCount", new object[] {
                        AuthUserName,
                        AuthPassword}, this.GetItemCountOperationCompleted, userState);
		}

		private void OnGetItemCountOperationCompleted(object arg) {
			if ((this.GetItemCountCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetItemCountCompleted(this, new GetItemCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteContact", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteContact(string AuthUserName, string AuthPassword, string guid) {
			object[] results = this.Invoke("DeleteContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteContact(string AuthUserName, string AuthPassword, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteContact(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteContactAsync(string AuthUserName, string AuthPassword, string guid) {
			this.DeleteContactAsync(AuthUserName, AuthPassword, guid, null);
		}
		
		public void DeleteContactAsync(string AuthUserName, string AuthPassword, string guid, object userState) {
			if ((this.DeleteContactOperationCompleted == null)) {
				this.DeleteContactOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteContactOperationCompleted);
			}
			this.InvokeAsync("DeleteContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, this.DeleteContactOperationCompleted, userState);
		}

		private void OnDeleteContactOperationCompleted(object arg) {
			if ((this.DeleteContactCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteContactCompleted(this, new DeleteContactCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteContactEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid) {
			object[] results = this.Invoke("DeleteContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteContactEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteContactExAsync(string AuthUserName, string AuthPassword, string ownerUsername, string guid) {
			this.DeleteContactExAsync(AuthUserName, AuthPassword, ownerUsername, guid, null);
		}
		
		public void DeleteContactExAsync(string AuthUserName, string AuthPassword, string ownerUsername, string guid, object userState) {
			if ((this.DeleteContactExOperationCompleted == null)) {
				this.DeleteContactExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteContactExOperationCompleted);
			}
			this.InvokeAsync("DeleteContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        guid}, this.DeleteContactExOperationCompleted, userState);
		}

		private void OnDeleteContactExOperationCompleted(object arg) {
			if ((this.DeleteContactExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteContactExCompleted(this, new DeleteContactExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddContact", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddContactResult AddContact(string AuthUserName, string AuthPassword, ExContactItem item) {
			object[] results = this.Invoke("AddContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item});
			return ((AddContactResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddContact(string AuthUserName, string AuthPassword, ExContactItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item}, callback, asyncState);
		}

		public AddContactResult EndAddContact(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddContactResult)(results[0]));
		}
		
		public void AddContactAsync(string AuthUserName, string AuthPassword, ExContactItem item) {
			this.AddContactAsync(AuthUserName, AuthPassword, item, null);
		}
		
		public void AddContactAsync(string AuthUserName, string AuthPassword, ExContactItem item, object userState) {
			if ((this.AddContactOperationCompleted == null)) {
				this.AddContactOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddContactOperationCompleted);
			}
			this.InvokeAsync("AddContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item}, this.AddContactOperationCompleted, userState);
		}

		private void OnAddContactOperationCompleted(object arg) {
			if ((this.AddContactCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddContactCompleted(this, new AddContactCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddContactEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddContactResult AddContactEx(string AuthUserName, string AuthPassword, string ownerUsername, ExContactItem item) {
			object[] results = this.Invoke("AddContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        item});
			return ((AddContactResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddContactEx(string AuthUserName, string AuthPassword, string ownerUsername, ExContactItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        item}, callback, asyncState);
		}

		public AddContactResult EndAddContactEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddContactResult)(results[0]));
		}
		
		public void AddContactExAsync(string AuthUserName, string AuthPassword, string ownerUsername, ExContactItem item) {
			this.AddContactExAsync(AuthUserName, AuthPassword, ownerUsername, item, null);
		}
		
		public void AddContactExAsync(string AuthUserName, string AuthPassword, string ownerUsername, ExContactItem item, object userState) {
			if ((this.AddContactExOperationCompleted == null)) {
				this.AddContactExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddContactExOperationCompleted);
			}
			this.InvokeAsync("AddContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        item}, this.AddContactExOperationCompleted, userState);
		}

		private void OnAddContactExOperationCompleted(object arg) {
			if ((this.AddContactExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddContactExCompleted(this, new AddContactExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestContactListEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public ContactListRequest RequestContactListEx(string AuthUserName, string AuthPassword, string ownerUsername) {
			object[] results = this.Invoke("RequestContactListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername});
			return ((ContactListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestContactListEx(string AuthUserName, string AuthPassword, string ownerUsername, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestContactListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername}, callback, asyncState);
		}

		public ContactListRequest EndRequestContactListEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((ContactListRequest)(results[0]));
		}
		
		public void RequestContactListExAsync(string AuthUserName, string AuthPassword, string ownerUsername) {
			this.RequestContactListExAsync(AuthUserName, AuthPassword, ownerUsername, null);
		}
		
		public void RequestContactListExAsync(string AuthUserName, string AuthPassword, string ownerUsername, object userState) {
			if ((this.RequestContactListExOperationCompleted == null)) {
				this.RequestContactListExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestContactListExOperationCompleted);
			}
			this.InvokeAsync("RequestContactListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername}, this.RequestContactListExOperationCompleted, userState);
		}

		private void OnRequestContactListExOperationCompleted(object arg) {
			if ((this.RequestContactListExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestContactListExCompleted(this, new RequestContactListExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestContactList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public ContactListRequest RequestContactList(string AuthUserName, string AuthPassword) {
			object[] results = this.Invoke("RequestContactList", new object[] {
                        AuthUserName,
                        AuthPassword});
			return ((ContactListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestContactList(string AuthUserName, string AuthPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestContactList", new object[] {
                        AuthUserName,
                        AuthPassword}, callback, asyncState);
		}

		public ContactListRequest EndRequestContactList(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((ContactListRequest)(results[0]));
		}
		
		public void RequestContactListAsync(string AuthUserName, string AuthPassword) {
			this.RequestContactListAsync(AuthUserName, AuthPassword, null);
		}
		
		public void RequestContactListAsync(string AuthUserName, string AuthPassword, object userState) {
			if ((this.RequestContactListOperationCompleted == null)) {
				this.RequestContactListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestContactListOperationCompleted);
			}
			this.InvokeAsync("RequestContactList", new object[] {
                        AuthUserName,
                        AuthPassword}, this.RequestContactListOperationCompleted, userState);
		}

		private void OnRequestContactListOperationCompleted(object arg) {
			if ((this.RequestContactListCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestContactListCompleted(this, new RequestContactListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetContact", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetContactResult GetContact(string AuthUserName, string AuthPassword, string guid) {
			object[] results = this.Invoke("GetContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid});
			return ((GetContactResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetContact(string AuthUserName, string AuthPassword, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, callback, asyncState);
		}

		public GetContactResult EndGetContact(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetContactResult)(results[0]));
		}
		
		public void GetContactAsync(string AuthUserName, string AuthPassword, string guid) {
			this.GetContactAsync(AuthUserName, AuthPassword, guid, null);
		}
		
		public void GetContactAsync(string AuthUserName, string AuthPassword, string guid, object userState) {
			if ((this.GetContactOperationCompleted == null)) {
				this.GetContactOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetContactOperationCompleted);
			}
			this.InvokeAsync("GetContact", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, this.GetContactOperationCompleted, userState);
		}

		private void OnGetContactOperationCompleted(object arg) {
			if ((this.GetContactCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetContactCompleted(this, new GetContactCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetContactEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetContactResult GetContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid) {
			object[] results = this.Invoke("GetContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        guid});
			return ((GetContactResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        guid}, callback, asyncState);
		}

		public GetContactResult EndGetContactEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetContactResult)(results[0]));
		}
		
		public void GetContactExAsync(string AuthUserName, string AuthPassword, string ownerUsername, string guid) {
			this.GetContactExAsync(AuthUserName, AuthPassword, ownerUsername, guid, null);
		}
		
		public void GetContactExAsync(string AuthUserName, string AuthPassword, string ownerUsername, string guid, object userState) {
			if ((this.GetContactExOperationCompleted == null)) {
				this.GetContactExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetContactExOperationCompleted);
			}
			this.InvokeAsync("GetContactEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerUsername,
                        guid}, this.GetContactExOperationCompleted, userState);
		}

		private void OnGetContactExOperationCompleted(object arg) {
			if ((this.GetContactExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetContactExCompleted(this, new GetContactExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCalendar", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetCalendarResult GetCalendar(string AuthUserName, string AuthPassword, string guid) {
			object[] results = this.Invoke("GetCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid});
			return ((GetCalendarResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetCalendar(string AuthUserName, string AuthPassword, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, callback, asyncState);
		}

		public GetCalendarResult EndGetCalendar(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetCalendarResult)(results[0]));
		}
		
		public void GetCalendarAsync(string AuthUserName, string AuthPassword, string guid) {
			this.GetCalendarAsync(AuthUserName, AuthPassword, guid, null);
		}
		
		public void GetCalendarAsync(string AuthUserName, string AuthPassword, string guid, object userState) {
			if ((this.GetCalendarOperationCompleted == null)) {
				this.GetCalendarOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCalendarOperationCompleted);
			}
			this.InvokeAsync("GetCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, this.GetCalendarOperationCompleted, userState);
		}

		private void OnGetCalendarOperationCompleted(object arg) {
			if ((this.GetCalendarCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetCalendarCompleted(this, new GetCalendarCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetCalendarEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetCalendarResult GetCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			object[] results = this.Invoke("GetCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid});
			return ((GetCalendarResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, callback, asyncState);
		}

		public GetCalendarResult EndGetCalendarEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetCalendarResult)(results[0]));
		}
		
		public void GetCalendarExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			this.GetCalendarExAsync(AuthUserName, AuthPassword, ownerName, guid, null);
		}
		
		public void GetCalendarExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid, object userState) {
			if ((this.GetCalendarExOperationCompleted == null)) {
				this.GetCalendarExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCalendarExOperationCompleted);
			}
			this.InvokeAsync("GetCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, this.GetCalendarExOperationCompleted, userState);
		}

		private void OnGetCalendarExOperationCompleted(object arg) {
			if ((this.GetCalendarExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetCalendarExCompleted(this, new GetCalendarExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestCalendarList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CalendarListRequest RequestCalendarList(string AuthUserName, string AuthPassword) {
			object[] results = this.Invoke("RequestCalendarList", new object[] {
                        AuthUserName,
                        AuthPassword});
			return ((CalendarListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestCalendarList(string AuthUserName, string AuthPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestCalendarList", new object[] {
                        AuthUserName,
                        AuthPassword}, callback, asyncState);
		}

		public CalendarListRequest EndRequestCalendarList(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((CalendarListRequest)(results[0]));
		}
		
		public void RequestCalendarListAsync(string AuthUserName, string AuthPassword) {
			this.RequestCalendarListAsync(AuthUserName, AuthPassword, null);
		}
		
		public void RequestCalendarListAsync(string AuthUserName, string AuthPassword, object userState) {
			if ((this.RequestCalendarListOperationCompleted == null)) {
				this.RequestCalendarListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestCalendarListOperationCompleted);
			}
			this.InvokeAsync("RequestCalendarList", new object[] {
                        AuthUserName,
                        AuthPassword}, this.RequestCalendarListOperationCompleted, userState);
		}

		private void OnRequestCalendarListOperationCompleted(object arg) {
			if ((this.RequestCalendarListCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestCalendarListCompleted(this, new RequestCalendarListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestCalendarListEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public CalendarListRequest RequestCalendarListEx(string AuthUserName, string AuthPassword, string ownerName) {
			object[] results = this.Invoke("RequestCalendarListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName});
			return ((CalendarListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestCalendarListEx(string AuthUserName, string AuthPassword, string ownerName, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestCalendarListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName}, callback, asyncState);
		}

		public CalendarListRequest EndRequestCalendarListEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((CalendarListRequest)(results[0]));
		}
		
		public void RequestCalendarListExAsync(string AuthUserName, string AuthPassword, string ownerName) {
			this.RequestCalendarListExAsync(AuthUserName, AuthPassword, ownerName, null);
		}
		
		public void RequestCalendarListExAsync(string AuthUserName, string AuthPassword, string ownerName, object userState) {
			if ((this.RequestCalendarListExOperationCompleted == null)) {
				this.RequestCalendarListExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestCalendarListExOperationCompleted);
			}
			this.InvokeAsync("RequestCalendarListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName}, this.RequestCalendarListExOperationCompleted, userState);
		}

		private void OnRequestCalendarListExOperationCompleted(object arg) {
			if ((this.RequestCalendarListExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestCalendarListExCompleted(this, new RequestCalendarListExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteCalendar", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteCalendar(string AuthUserName, string AuthPassword, string guid) {
			object[] results = this.Invoke("DeleteCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteCalendar(string AuthUserName, string AuthPassword, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteCalendar(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteCalendarAsync(string AuthUserName, string AuthPassword, string guid) {
			this.DeleteCalendarAsync(AuthUserName, AuthPassword, guid, null);
		}
		
		public void DeleteCalendarAsync(string AuthUserName, string AuthPassword, string guid, object userState) {
			if ((this.DeleteCalendarOperationCompleted == null)) {
				this.DeleteCalendarOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteCalendarOperationCompleted);
			}
			this.InvokeAsync("DeleteCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, this.DeleteCalendarOperationCompleted, userState);
		}

		private void OnDeleteCalendarOperationCompleted(object arg) {
			if ((this.DeleteCalendarCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteCalendarCompleted(this, new DeleteCalendarCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteCalendarEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			object[] results = this.Invoke("DeleteCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteCalendarEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteCalendarExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			this.DeleteCalendarExAsync(AuthUserName, AuthPassword, ownerName, guid, null);
		}
		
		public void DeleteCalendarExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid, object userState) {
			if ((this.DeleteCalendarExOperationCompleted == null)) {
				this.DeleteCalendarExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteCalendarExOperationCompleted);
			}
			this.InvokeAsync("DeleteCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, this.DeleteCalendarExOperationCompleted, userState);
		}

		private void OnDeleteCalendarExOperationCompleted(object arg) {
			if ((this.DeleteCalendarExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteCalendarExCompleted(this, new DeleteCalendarExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddCalendar", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddCalendarResult AddCalendar(string AuthUserName, string AuthPassword, ExCalendarItem item) {
			object[] results = this.Invoke("AddCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item});
			return ((AddCalendarResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddCalendar(string AuthUserName, string AuthPassword, ExCalendarItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item}, callback, asyncState);
		}

		public AddCalendarResult EndAddCalendar(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddCalendarResult)(results[0]));
		}
		
		public void AddCalendarAsync(string AuthUserName, string AuthPassword, ExCalendarItem item) {
			this.AddCalendarAsync(AuthUserName, AuthPassword, item, null);
		}
		
		public void AddCalendarAsync(string AuthUserName, string AuthPassword, ExCalendarItem item, object userState) {
			if ((this.AddCalendarOperationCompleted == null)) {
				this.AddCalendarOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddCalendarOperationCompleted);
			}
			this.InvokeAsync("AddCalendar", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item}, this.AddCalendarOperationCompleted, userState);
		}

		private void OnAddCalendarOperationCompleted(object arg) {
			if ((this.AddCalendarCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddCalendarCompleted(this, new AddCalendarCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddCalendarEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddCalendarResult AddCalendarEx(string AuthUserName, string AuthPassword, string ownerName, ExCalendarItem item) {
			object[] results = this.Invoke("AddCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item});
			return ((AddCalendarResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddCalendarEx(string AuthUserName, string AuthPassword, string ownerName, ExCalendarItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item}, callback, asyncState);
		}

		public AddCalendarResult EndAddCalendarEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddCalendarResult)(results[0]));
		}
		
		public void AddCalendarExAsync(string AuthUserName, string AuthPassword, string ownerName, ExCalendarItem item) {
			this.AddCalendarExAsync(AuthUserName, AuthPassword, ownerName, item, null);
		}
		
		public void AddCalendarExAsync(string AuthUserName, string AuthPassword, string ownerName, ExCalendarItem item, object userState) {
			if ((this.AddCalendarExOperationCompleted == null)) {
				this.AddCalendarExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddCalendarExOperationCompleted);
			}
			this.InvokeAsync("AddCalendarEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item}, this.AddCalendarExOperationCompleted, userState);
		}

		private void OnAddCalendarExOperationCompleted(object arg) {
			if ((this.AddCalendarExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddCalendarExCompleted(this, new AddCalendarExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteTask", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteTask(string AuthUserName, string AuthPassword, string guid) {
			object[] results = this.Invoke("DeleteTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteTask(string AuthUserName, string AuthPassword, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteTask(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteTaskAsync(string AuthUserName, string AuthPassword, string guid) {
			this.DeleteTaskAsync(AuthUserName, AuthPassword, guid, null);
		}
		
		public void DeleteTaskAsync(string AuthUserName, string AuthPassword, string guid, object userState) {
			if ((this.DeleteTaskOperationCompleted == null)) {
				this.DeleteTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteTaskOperationCompleted);
			}
			this.InvokeAsync("DeleteTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, this.DeleteTaskOperationCompleted, userState);
		}

		private void OnDeleteTaskOperationCompleted(object arg) {
			if ((this.DeleteTaskCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteTaskCompleted(this, new DeleteTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteTaskEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			object[] results = this.Invoke("DeleteTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteTaskEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteTaskExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			this.DeleteTaskExAsync(AuthUserName, AuthPassword, ownerName, guid, null);
		}
		
		public void DeleteTaskExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid, object userState) {
			if ((this.DeleteTaskExOperationCompleted == null)) {
				this.DeleteTaskExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteTaskExOperationCompleted);
			}
			this.InvokeAsync("DeleteTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, this.DeleteTaskExOperationCompleted, userState);
		}

		private void OnDeleteTaskExOperationCompleted(object arg) {
			if ((this.DeleteTaskExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteTaskExCompleted(this, new DeleteTaskExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddTask", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddTaskResult AddTask(string AuthUserName, string AuthPassword, ExTaskItem item) {
			object[] results = this.Invoke("AddTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item});
			return ((AddTaskResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddTask(string AuthUserName, string AuthPassword, ExTaskItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item}, callback, asyncState);
		}

		public AddTaskResult EndAddTask(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddTaskResult)(results[0]));
		}
		
		public void AddTaskAsync(string AuthUserName, string AuthPassword, ExTaskItem item) {
			this.AddTaskAsync(AuthUserName, AuthPassword, item, null);
		}
		
		public void AddTaskAsync(string AuthUserName, string AuthPassword, ExTaskItem item, object userState) {
			if ((this.AddTaskOperationCompleted == null)) {
				this.AddTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTaskOperationCompleted);
			}
			this.InvokeAsync("AddTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        item}, this.AddTaskOperationCompleted, userState);
		}

		private void OnAddTaskOperationCompleted(object arg) {
			if ((this.AddTaskCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddTaskCompleted(this, new AddTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddTaskEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddTaskResult AddTaskEx(string AuthUserName, string AuthPassword, string ownerName, ExTaskItem item) {
			object[] results = this.Invoke("AddTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item});
			return ((AddTaskResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddTaskEx(string AuthUserName, string AuthPassword, string ownerName, ExTaskItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item}, callback, asyncState);
		}

		public AddTaskResult EndAddTaskEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddTaskResult)(results[0]));
		}
		
		public void AddTaskExAsync(string AuthUserName, string AuthPassword, string ownerName, ExTaskItem item) {
			this.AddTaskExAsync(AuthUserName, AuthPassword, ownerName, item, null);
		}
		
		public void AddTaskExAsync(string AuthUserName, string AuthPassword, string ownerName, ExTaskItem item, object userState) {
			if ((this.AddTaskExOperationCompleted == null)) {
				this.AddTaskExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddTaskExOperationCompleted);
			}
			this.InvokeAsync("AddTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item}, this.AddTaskExOperationCompleted, userState);
		}

		private void OnAddTaskExOperationCompleted(object arg) {
			if ((this.AddTaskExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddTaskExCompleted(this, new AddTaskExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestTaskList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public TaskListRequest RequestTaskList(string AuthUserName, string AuthPassword) {
			object[] results = this.Invoke("RequestTaskList", new object[] {
                        AuthUserName,
                        AuthPassword});
			return ((TaskListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestTaskList(string AuthUserName, string AuthPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestTaskList", new object[] {
                        AuthUserName,
                        AuthPassword}, callback, asyncState);
		}
		
		public TaskListRequest EndRequestTaskList(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((TaskListRequest)(results[0]));
		}
		
		public void RequestTaskListAsync(string AuthUserName, string AuthPassword) {
			this.RequestTaskListAsync(AuthUserName, AuthPassword, null);
		}
		
		public void RequestTaskListAsync(string AuthUserName, string AuthPassword, object userState) {
			if ((this.RequestTaskListOperationCompleted == null)) {
				this.RequestTaskListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTaskListOperationCompleted);
			}
			this.InvokeAsync("RequestTaskList", new object[] {
                        AuthUserName,
                        AuthPassword}, this.RequestTaskListOperationCompleted, userState);
		}

		private void OnRequestTaskListOperationCompleted(object arg) {
			if ((this.RequestTaskListCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestTaskListCompleted(this, new RequestTaskListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestTaskListEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public TaskListRequest RequestTaskListEx(string AuthUserName, string AuthPassword, string ownerName) {
			object[] results = this.Invoke("RequestTaskListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName});
			return ((TaskListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestTaskListEx(string AuthUserName, string AuthPassword, string ownerName, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestTaskListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName}, callback, asyncState);
		}

		public TaskListRequest EndRequestTaskListEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((TaskListRequest)(results[0]));
		}
		
		public void RequestTaskListExAsync(string AuthUserName, string AuthPassword, string ownerName) {
			this.RequestTaskListExAsync(AuthUserName, AuthPassword, ownerName, null);
		}
		
		public void RequestTaskListExAsync(string AuthUserName, string AuthPassword, string ownerName, object userState) {
			if ((this.RequestTaskListExOperationCompleted == null)) {
				this.RequestTaskListExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestTaskListExOperationCompleted);
			}
			this.InvokeAsync("RequestTaskListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName}, this.RequestTaskListExOperationCompleted, userState);
		}

		private void OnRequestTaskListExOperationCompleted(object arg) {
			if ((this.RequestTaskListExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestTaskListExCompleted(this, new RequestTaskListExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetTask", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetTaskResult GetTask(string AuthUserName, string AuthPassword, string guid) {
			object[] results = this.Invoke("GetTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid});
			return ((GetTaskResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetTask(string AuthUserName, string AuthPassword, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, callback, asyncState);
		}

		public GetTaskResult EndGetTask(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetTaskResult)(results[0]));
		}
		
		public void GetTaskAsync(string AuthUserName, string AuthPassword, string guid) {
			this.GetTaskAsync(AuthUserName, AuthPassword, guid, null);
		}
		
		public void GetTaskAsync(string AuthUserName, string AuthPassword, string guid, object userState) {
			if ((this.GetTaskOperationCompleted == null)) {
				this.GetTaskOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTaskOperationCompleted);
			}
			this.InvokeAsync("GetTask", new object[] {
                        AuthUserName,
                        AuthPassword,
                        guid}, this.GetTaskOperationCompleted, userState);
		}

		private void OnGetTaskOperationCompleted(object arg) {
			if ((this.GetTaskCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetTaskCompleted(this, new GetTaskCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetTaskEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetTaskResult GetTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			object[] results = this.Invoke("GetTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid});
			return ((GetTaskResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, callback, asyncState);
		}

		public GetTaskResult EndGetTaskEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetTaskResult)(results[0]));
		}
		
		public void GetTaskExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			this.GetTaskExAsync(AuthUserName, AuthPassword, ownerName, guid, null);
		}
		
		public void GetTaskExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid, object userState) {
			if ((this.GetTaskExOperationCompleted == null)) {
				this.GetTaskExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTaskExOperationCompleted);
			}
			this.InvokeAsync("GetTaskEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, this.GetTaskExOperationCompleted, userState);
		}

		private void OnGetTaskExOperationCompleted(object arg) {
			if ((this.GetTaskExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetTaskExCompleted(this, new GetTaskExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteNoteEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GenericResult DeleteNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			object[] results = this.Invoke("DeleteNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid});
			return ((GenericResult)(results[0]));
		}
		
		public System.IAsyncResult BeginDeleteNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("DeleteNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, callback, asyncState);
		}

		public GenericResult EndDeleteNoteEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GenericResult)(results[0]));
		}
		
		public void DeleteNoteExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			this.DeleteNoteExAsync(AuthUserName, AuthPassword, ownerName, guid, null);
		}
		
		public void DeleteNoteExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid, object userState) {
			if ((this.DeleteNoteExOperationCompleted == null)) {
				this.DeleteNoteExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteNoteExOperationCompleted);
			}
			this.InvokeAsync("DeleteNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, this.DeleteNoteExOperationCompleted, userState);
		}

		private void OnDeleteNoteExOperationCompleted(object arg) {
			if ((this.DeleteNoteExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.DeleteNoteExCompleted(this, new DeleteNoteExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AddNoteEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public AddNoteResult AddNoteEx(string AuthUserName, string AuthPassword, string ownerName, ExNoteItem item) {
			object[] results = this.Invoke("AddNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item});
			return ((AddNoteResult)(results[0]));
		}
		
		public System.IAsyncResult BeginAddNoteEx(string AuthUserName, string AuthPassword, string ownerName, ExNoteItem item, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("AddNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item}, callback, asyncState);
		}

		public AddNoteResult EndAddNoteEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((AddNoteResult)(results[0]));
		}
		
		public void AddNoteExAsync(string AuthUserName, string AuthPassword, string ownerName, ExNoteItem item) {
			this.AddNoteExAsync(AuthUserName, AuthPassword, ownerName, item, null);
		}
		
		public void AddNoteExAsync(string AuthUserName, string AuthPassword, string ownerName, ExNoteItem item, object userState) {
			if ((this.AddNoteExOperationCompleted == null)) {
				this.AddNoteExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddNoteExOperationCompleted);
			}
			this.InvokeAsync("AddNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        item}, this.AddNoteExOperationCompleted, userState);
		}

		private void OnAddNoteExOperationCompleted(object arg) {
			if ((this.AddNoteExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.AddNoteExCompleted(this, new AddNoteExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RequestNoteListEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public NoteListRequest RequestNoteListEx(string AuthUserName, string AuthPassword, string ownerName) {
			object[] results = this.Invoke("RequestNoteListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName});
			return ((NoteListRequest)(results[0]));
		}
		
		public System.IAsyncResult BeginRequestNoteListEx(string AuthUserName, string AuthPassword, string ownerName, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("RequestNoteListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName}, callback, asyncState);
		}

		public NoteListRequest EndRequestNoteListEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((NoteListRequest)(results[0]));
		}
		
		public void RequestNoteListExAsync(string AuthUserName, string AuthPassword, string ownerName) {
			this.RequestNoteListExAsync(AuthUserName, AuthPassword, ownerName, null);
		}
		
		public void RequestNoteListExAsync(string AuthUserName, string AuthPassword, string ownerName, object userState) {
			if ((this.RequestNoteListExOperationCompleted == null)) {
				this.RequestNoteListExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRequestNoteListExOperationCompleted);
			}
			this.InvokeAsync("RequestNoteListEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName}, this.RequestNoteListExOperationCompleted, userState);
		}

		private void OnRequestNoteListExOperationCompleted(object arg) {
			if ((this.RequestNoteListExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.RequestNoteListExCompleted(this, new RequestNoteListExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetNoteEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public GetNoteResult GetNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			object[] results = this.Invoke("GetNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid});
			return ((GetNoteResult)(results[0]));
		}
		
		public System.IAsyncResult BeginGetNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, callback, asyncState);
		}

		public GetNoteResult EndGetNoteEx(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((GetNoteResult)(results[0]));
		}
		
		public void GetNoteExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid) {
			this.GetNoteExAsync(AuthUserName, AuthPassword, ownerName, guid, null);
		}
		
		public void GetNoteExAsync(string AuthUserName, string AuthPassword, string ownerName, string guid, object userState) {
			if ((this.GetNoteExOperationCompleted == null)) {
				this.GetNoteExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetNoteExOperationCompleted);
			}
			this.InvokeAsync("GetNoteEx", new object[] {
                        AuthUserName,
                        AuthPassword,
                        ownerName,
                        guid}, this.GetNoteExOperationCompleted, userState);
		}

		private void OnGetNoteExOperationCompleted(object arg) {
			if ((this.GetNoteExCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetNoteExCompleted(this, new GetNoteExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUserFolders", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		[return: System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
		public Folder[] GetUserFolders(string AuthUserName, string AuthPassword) {
			object[] results = this.Invoke("GetUserFolders", new object[] {
                        AuthUserName,
                        AuthPassword});
			return ((Folder[])(results[0]));
		}
		
		public System.IAsyncResult BeginGetUserFolders(string AuthUserName, string AuthPassword, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("GetUserFolders", new object[] {
                        AuthUserName,
                        AuthPassword}, callback, asyncState);
		}
		
		public Folder[] EndGetUserFolders(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((Folder[])(results[0]));
		}
		
		public void GetUserFoldersAsync(string AuthUserName, string AuthPassword) {
			this.GetUserFoldersAsync(AuthUserName, AuthPassword, null);
		}
		
		public void GetUserFoldersAsync(string AuthUserName, string AuthPassword, object userState) {
			if ((this.GetUserFoldersOperationCompleted == null)) {
				this.GetUserFoldersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserFoldersOperationCompleted);
			}
			this.InvokeAsync("GetUserFolders", new object[] {
                        AuthUserName,
                        AuthPassword}, this.GetUserFoldersOperationCompleted, userState);
		}

		private void OnGetUserFoldersOperationCompleted(object arg) {
			if ((this.GetUserFoldersCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.GetUserFoldersCompleted(this, new GetUserFoldersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/FreeBusy", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public System.DateTime[] FreeBusy(string[] username, string[] password, string lookup) {
			object[] results = this.Invoke("FreeBusy", new object[] {
                        username,
                        password,
                        lookup});
			return ((System.DateTime[])(results[0]));
		}
		
		public System.IAsyncResult BeginFreeBusy(string[] username, string[] password, string lookup, System.AsyncCallback callback, object asyncState) {
			return this.BeginInvoke("FreeBusy", new object[] {
                        username,
                        password,
                        lookup}, callback, asyncState);
		}
		
		public System.DateTime[] EndFreeBusy(System.IAsyncResult asyncResult) {
			object[] results = this.EndInvoke(asyncResult);
			return ((System.DateTime[])(results[0]));
		}
		
		public void FreeBusyAsync(string[] username, string[] password, string lookup) {
			this.FreeBusyAsync(username, password, lookup, null);
		}
		
		public void FreeBusyAsync(string[] username, string[] password, string lookup, object userState) {
			if ((this.FreeBusyOperationCompleted == null)) {
				this.FreeBusyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFreeBusyOperationCompleted);
			}
			this.InvokeAsync("FreeBusy", new object[] {
                        username,
                        password,
                        lookup}, this.FreeBusyOperationCompleted, userState);
		}

		private void OnFreeBusyOperationCompleted(object arg) {
			if ((this.FreeBusyCompleted != null)) {
				System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
				this.FreeBusyCompleted(this, new FreeBusyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
		
		public new void CancelAsync(object userState) {
			base.CancelAsync(userState);
		}
		
        private bool IsLocalFileSystemWebService(string url) {
			if (((url == null) 
						|| (url == System.String.Empty))) {
				return false;
			}
			System.Uri wsUri = new System.Uri(url);
			if (((wsUri.Port >= 1024) 
						&& (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
				return true;
			}
			return false;
		}
	}
}
