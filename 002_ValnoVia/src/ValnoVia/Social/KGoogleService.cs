// Stand-in for Google Play Game Services (sign-in, quests, events, achievements, leaderboards), an outside
// service: nobody is signed in, sign-in answers "ac_login_result" false to the action handler, the rest does nothing.
using ValnoVia.Core;

namespace ValnoVia.Social {
	public class KGoogleService {
		protected static KGoogleService _instance;
		protected IActionHandler actionHandler;

		public static KGoogleService getInstance() {
			if (_instance == null) {
				_instance = new KGoogleService();
			}
			return _instance;
		}

		public void setAcitionHandler(IActionHandler handler) {
			actionHandler = handler;
		}

		public void AuthehticatLocalUser() {
			if (actionHandler != null) {
				actionHandler.handleAction("ac_login_result", false, this);
			}
		}

		public bool IsSignInGameServices() {
			return false;
		}

		public string GetAccessToken() {
			return string.Empty;
		}

		public string GetGoogleAccountName() {
			return string.Empty;
		}

		public void LogoutGameServices() {
		}

		public void LookUpQuest() {
		}

		public void QuaryAvailableQuests() {
		}

		public void ClaimQuestReward(string questId) {
		}

		public void SubmitEvent(string eventId, int count) {
		}

		public void SubmitScore(string categoryID, long score) {
		}

		public void UnlockAchievement(string achievementId) {
		}

		public void ShowAchievements() {
		}

		public void ShowLeaderboard() {
		}
	}
}
