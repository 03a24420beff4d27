/// <summary>
/// While locked, the back key reaches no screen.
/// </summary>
public class LockScreen {
	private static LockScreen ls = new LockScreen();
	private bool locking;

	public static LockScreen getInstance(){
		return ls;
	}

	public void lockAll(){
		locking = true;
	}

	public void unlockAll(){
		locking = false;
	}

	public bool isLocking(){
		return locking;
	}
}
