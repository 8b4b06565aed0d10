namespace Belsavel.Core.Initialization
{
	/// <summary>
	/// A component that initializes in stages and reports failure through a flag and message.
	/// </summary>
	public interface IInitializable
	{
		string	InitializeErrorMessage	{ get; }
		bool	InitializedFailed		{ get; }
		bool	IsInitialized 			{ get; }
		
		// Invoked to actually initialize... do not perform testing criteria if possible here as changing the criteria would cause a cascade of changes
		void	Initialize();
		
		// Invoked before the login event to allow "setup" to occur for things that are needed before the login process... before the criteria methods get called since we need to login for those
		void	InitializeBeforeLogin();
	}
}
