// Namespaces named by `using` lines in src (LoadingView: EnumCollection, CommonTools; ShopView:
// DataModule). Declaring them is enough for the usings to compile.
namespace EnumCollection { }

namespace CommonTools { }

namespace DataModule { }
