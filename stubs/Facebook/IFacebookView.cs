// Stand-in for the Facebook SDK: the view interface screens implement to share.
public interface IFacebookView { }
