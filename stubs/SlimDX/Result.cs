// Stand-in for SlimDX's Result (DirectX call outcome).
namespace SlimDX
{
    public struct Result
    {
        public bool IsFailure { get; set; }
    }
}
