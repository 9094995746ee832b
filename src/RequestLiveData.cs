/*
 * Pairs the sending user's data with a gift identifier.
 */
using Core.Data;
using JetBrains.Annotations;

public class RequestLiveData {

    public userData From;
    public int GiftUid;

}
