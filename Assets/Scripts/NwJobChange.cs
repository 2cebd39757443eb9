using UnityEngine;

/// <summary>
/// Nothing is read from the response, and checkError is not overridden, so errors get no ErrorType
/// here.
/// </summary>
public class NwJobChange : NwCmdBase
{
    public NwJobChange()
    {
    }

    /// <summary>
    /// Execs the cmd.
    /// コマンドの実行
    /// </summary>
    /// <param name="jobAvatarId">Job avatar identifier.</param>
    public void execCmd(long jobAvatarId)
    {
        init();

        setLongParam ("jobAvatarId", jobAvatarId);

        exec();
    }

    /// <summary>
    /// Creates the result.
    /// 結果の作成
    /// </summary>
    protected override void makeData()
    {
    }
}
