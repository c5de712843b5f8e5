/// <summary>
/// Generic callback delegates. The CallBackR variants return R and take zero to four arguments. The
/// CallBack variants return nothing and take zero to four arguments.
/// </summary>
public delegate void CallBack();
public delegate R CallBackR<R>();
public delegate R CallBackR<R,T>(T t);
public delegate R CallBackR<R,T,T1>(T t,T1 t1);
public delegate R CallBackR<R,T,T1,T2>(T t,T1 t1,T2 t2);
public delegate R CallBackR<R,T,T1,T2,T3>(T t,T1 t1,T2 t2,T3 t3);
public delegate void CallBack<T>(T t);
public delegate void CallBack<T,T1>(T t,T1 t1);
public delegate void CallBack<T,T1,T2>(T t,T1 t1,T2 t2);
public delegate void CallBack<T,T1,T2,T3>(T t,T1 t1,T2 t2,T3 t3);
