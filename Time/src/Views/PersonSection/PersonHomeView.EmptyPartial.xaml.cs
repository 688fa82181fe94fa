namespace Time.Views.PersonSection {
	public partial class PersonHomeView {
	}
}
