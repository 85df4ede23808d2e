using System.ComponentModel;
using System.Runtime.CompilerServices;
using LicenseProviders;
namespace ExpertAreaUpdates
{
	/// <summary>
	/// A message describing an update of the expert area.
	/// Every update carries the type of the update and, where needed, a working location.
	/// </summary>
	[System.ComponentModel.LicenseProvider(typeof(ActivationKeyProvider))]
	internal class ExpertAreaUpdate
	{
		/// <summary>
		/// This is left unassigned by the constructor that takes only the update type.
		/// </summary>
		private TELLAVEL.EditorX.Controller.WordLocation location;
		private TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertAreaUpdateType updateType;

		public ExpertAreaUpdate(TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertAreaUpdateType updateType)
		{
			this.updateType = updateType;
		}

		public ExpertAreaUpdate(TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertAreaUpdateType updateType, int index)
		{
			this.updateType = updateType;
			// An index on its own is taken as a location in part 0.
			location = new TELLAVEL.EditorX.Controller.WordLocation(0, index);
		}

		public ExpertAreaUpdate(TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertAreaUpdateType updateType, TELLAVEL.EditorX.Controller.WordLocation location)
		{
			this.updateType = updateType;
			this.location = location;
		}

		public ExpertAreaUpdate(TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertAreaUpdateType updateType, int part, int index)
		{
			this.updateType = updateType;
			location = new TELLAVEL.EditorX.Controller.WordLocation(part, index);
		}

		static ExpertAreaUpdate()
		{
			// Validate throws without a valid license, failing the type initializer so no update
			// can be created.
			LicenseManager.Validate(typeof(ExpertAreaUpdate));
		}

        /// <summary>
        /// Gets the type of this update.
        /// </summary>
		[SpecialName]
		public TELLAVEL.EditorX.Controller.ExpertView.Graphic.ExpertAreaUpdateType GetUpdateType()
		{
			return updateType;
		}
		
        /// <summary>
        /// Gets the working location of this update.
        /// </summary>
		[SpecialName]
		public TELLAVEL.EditorX.Controller.WordLocation GetLocation()
		{
			return location;
		}

		/// <summary>
		/// Returns the string representation of this class.
		/// </summary>
		public override string ToString()
		{
			// The format text comes from resources and receives the update type as argument 0 and
			// the location as argument 1.
			return string.Format(AppResources.ModuleLoader.DecryptPayloadString(142240), updateType, location);
		}
	}
}
