namespace MonoUtilities {

  /// <summary>
  /// Base of the game's singletons. On first use Instance creates the one T through its private
  /// constructor and calls Initialize once. The instance is kept before Initialize runs, so an
  /// Instance call made during Initialize gets the same object.
  /// </summary>
  abstract class CommonSingleton<T> where T : CommonSingleton<T> {

    static T sInstance;

    public static T Instance {
      get {
        if (sInstance == null) {
          sInstance = (T)System.Activator.CreateInstance(typeof(T), true);
          sInstance.Initialize();
        }
        return sInstance;
      }
    }

    protected virtual void Initialize() {
    }
  }
}
