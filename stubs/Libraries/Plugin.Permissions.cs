// Stands in for Plugin.Permissions (the permission names the app checks).
namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Location }
}
