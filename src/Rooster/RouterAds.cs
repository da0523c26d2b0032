/*
 * Route strings for ad, game-info and config requests, each built by EncryptManager.decode when
 * the type is first initialised. They are plain public static fields, so any code can reassign
 * them.
 */
namespace Rooster {
    public class RouterAds {
        public static string GET_ALL_ADS = EncryptManager.decode("TAgIWiwZHykWHEA=");
        public static string GET_ACTIVE_GAME = EncryptManager.decode("TAgIWiwWBwEECigMQwdA");

        public static string AD_GAME_LOGS = EncryptManager.decode("TA4JSiEaFBtd");
        public static string GET_ADMOB_CONFIG = EncryptManager.decode("TAgIWiwRHgcQLAADSAsIVg==");
        public static string GET_MOREGAMES = EncryptManager.decode("TAgIWiAaAQ01DgIIXU0=");
        public static string GET_AD_SERVER_CONFIG = EncryptManager.decode("TAgIWiwRIA0AGQofbQ0BH0cQQA==");

        public static string GET_GAME_INFO = EncryptManager.decode("TAgIWioUHg07AQkCAQ==");
    }
}
