using UnityEngine;

public class EditorConfig
{
    //开发用 Test  对接用 Debug  发版环境用Release
    public static DevelopType developType;
}
