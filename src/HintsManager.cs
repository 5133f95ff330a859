public sealed class HintsManager : Singleton<HintsManager>
{
	private HintsManager() {}

	public void showHint()
	{
		// Hints are shown only in the Training group; other groups return without recording
		// anything.
		if (Singleton<DataManager>.Instance.getLevelGroup().getName() != LevelGroupName.Training)
			return;
		
		showHint(Singleton<DataManager>.Instance.getLevelID());
		// The hint is recorded as shown even when no translation exists and nothing appears.
		Singleton<PreferencesManager>.Instance.saveHintShowing(Singleton<DataManager>.Instance.getLevelID());
	}

	private void showHint(int levelID)
	{
		// The key is the group name plus "Hint" plus the level ID, for example "TrainingHint3".
		showHint(Singleton<DataManager>.Instance.getLevelGroup().getName().ToString()+ "Hint" + levelID);
	}

	private void showHint(string hintKey)
	{
		if (Singleton<TranslationsManager>.Instance.hasTranslation(hintKey))
			Singleton<StatesManager>.Instance.showHint(hintKey);
	}
}
