namespace ThirdParty {

    /// <summary>
    /// 게임서버(JCGS)에 계정을 연결하는 SNS 종류. (int)로 서버에 보낸다.
    /// </summary>
    public enum SNSType
    {
        GooglePlayService = 1,
        FenvoVo = 2,
    }
}
