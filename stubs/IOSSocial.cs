// Stand-in for the iOS Native plug-in's social part (IOSSocialManager, ISN_Result): only the post
// result events the game subscribes. Nothing in this build posts through iOS, so they never fire
// and there is nothing to print.
using System;

public class IOSSocialManager
{
    static IOSSocialManager theInstance;
    public static IOSSocialManager instance { get { return theInstance ?? (theInstance = new IOSSocialManager()); } }

    public event Action<ISN_Result> OnFacebookPostResult;
    public event Action<ISN_Result> OnTwitterPostResult;
}

public class ISN_Result
{
}
