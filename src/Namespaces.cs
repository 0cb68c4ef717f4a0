// Project namespaces that the files name in using lines and take nothing from.
namespace Assets.scripts.vo { }
namespace Assets.scripts.lite { }
namespace Assets.scripts.utils { }
namespace Assets.scripts.userdata { }
namespace Assets.scripts.status { }
namespace Assets.scripts.events { }
namespace Assets.scripts.tools { }
namespace Assets.scripts.square { }
namespace Assets.scripts.data { }
