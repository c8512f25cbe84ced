namespace OmegaSecurity {
	partial class OmegaSecurityModule {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
