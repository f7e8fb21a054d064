namespace Elvera.AddIn.Interfaces {
    public enum SigninType {
        Email, Google, Facebook, Autologin, UnifiedSignin 
    }
}
