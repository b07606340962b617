using UnityEngine;

public static class AudioPreferences {
	private const string EDITOR_PREFS_KEY_SHOW_SOUND_LOG = "AUDIO_ShowSoundLog";
	private const string EDITOR_PREFS_KEY_SHOW_DEBUG_INFO_LOG = "AUDIO_ShowDebugInfoLog";
	private const string EDITOR_PREFS_KEY_SHOW_VOLUME_UPDATE_LOG = "AUDIO_ShowVolumeUpdateLog";
	
	private static bool _showSoundLog = false;
	private static bool _showDebugInfoLog = false;
	private static bool _showVolumeUpdateLog = false;
	
	static AudioPreferences()
	{
		#if UNITY_EDITOR
		if (UnityEngine.Application.isPlaying && UnityEditor.EditorApplication.isPlaying)
		{
			_showSoundLog = (UnityEditor.EditorPrefs.GetInt(EDITOR_PREFS_KEY_SHOW_SOUND_LOG) != 0);
			_showDebugInfoLog = (UnityEditor.EditorPrefs.GetInt(EDITOR_PREFS_KEY_SHOW_DEBUG_INFO_LOG) != 0);
			_showVolumeUpdateLog = (UnityEditor.EditorPrefs.GetInt(EDITOR_PREFS_KEY_SHOW_VOLUME_UPDATE_LOG) != 0);
		}
		#endif
	}
	
	// debugging related
	
	public static bool ShowSoundLog
	{
	    get
	    {
	        return _showSoundLog;
	    }
	    set
	    {
	        _showSoundLog = value;
	        #if UNITY_EDITOR
			if (UnityEditor.EditorApplication.isPlaying)
				UnityEditor.EditorPrefs.SetInt(EDITOR_PREFS_KEY_SHOW_SOUND_LOG, (_showSoundLog ? 1 : 0));
			#endif
	    }
	}
	
	public static bool ShowDebugInfoLog
	{
	    get
	    {
	        return _showDebugInfoLog;
	    }
	    set
	    {
	        _showDebugInfoLog = value;
	        #if UNITY_EDITOR
			if (UnityEditor.EditorApplication.isPlaying)
				UnityEditor.EditorPrefs.SetInt(EDITOR_PREFS_KEY_SHOW_DEBUG_INFO_LOG, (_showDebugInfoLog ? 1 : 0));
			#endif
	    }
	}

	public static bool ShowVolumeUpdateLog
	{
	    get
	    {
	        return _showVolumeUpdateLog;
	    }
	    set
	    {
	        _showVolumeUpdateLog = value;
	        #if UNITY_EDITOR
			if (UnityEditor.EditorApplication.isPlaying)
				UnityEditor.EditorPrefs.SetInt(EDITOR_PREFS_KEY_SHOW_VOLUME_UPDATE_LOG, (_showVolumeUpdateLog ? 1 : 0));
			#endif
	    }
	}
}
