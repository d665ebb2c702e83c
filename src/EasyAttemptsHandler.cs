/*
 * Counts easy attempts through DBManager and treats them as used up once the stored index reaches
 * 10.
 */
using UnityEngine;

public class EasyAttemptsHandler
{
	//max -10
	public static bool IsEasyAttemptOver()
	{
		int Index=DBManager.CurrentIndexOfEasyAttempt();
		if (Index < 10)
			return false;
		else
			return true;
	}

	public static void UpdateEasyAttemptIndex()
	{
		int Index=DBManager.CurrentIndexOfEasyAttempt();
		if (Index < 10) {
			DBManager.UpdateIndexOfEasyAttempt (Index + 1);
		}

	}
}
