#!/usr/bin/env python3
import os, struct, zlib

ROOT = os.path.dirname(os.path.abspath(__file__))

def write(rel, data):
	path = os.path.join(ROOT, rel)
	os.makedirs(os.path.dirname(path), exist_ok=True)
	with open(path, "wb") as f:
		f.write(data)

def button(x, y, img):
	return (x, y, 0, img, (x, y, x + 64, y + 64))

def anim_file(anims):
	out = bytearray(4) + bytes([len(anims)])
	for frames in anims:
		out += bytes([0, len(frames)])
		for x, y, group, img, area in frames:
			out += bytes([1]) + struct.pack("<hhhhBh", x, y, group, img, 255, 0) + bytes(10)
			if area:
				out += bytes([1]) + struct.pack("<hhhhB", *area, 0)
			else:
				out += bytes([0])
	return bytes(out + struct.pack("<hi", 1, 0))

def plain_anims(counts, digits):
	return [[(0, 0, 1, n, None) if a in digits else (n, 0, 0, a, None) for n in range(c)] for a, c in enumerate(counts)]

def column(frames, anim, first, n):
	for i in range(n):
		for f in (first + 2 * i, first + 2 * i + 1):
			frames[f] = button(-32, -280 + 120 * i, anim)

ui_counts = [3] * 61
for a, c in {0: 26, 1: 11, 2: 11, 3: 11, 4: 11, 17: 11, 5: 14, 6: 11, 16: 15, 40: 32, 42: 2, 43: 17, 55: 7}.items():
	ui_counts[a] = c
ui = plain_anims(ui_counts, {1, 2, 3, 4, 17})
ui[0][13] = ui[0][20] = button(236, -460, 0)
ui[0][19] = button(19, 0, 0)
column(ui[5], 5, 2, 5)
column(ui[6], 6, 3, 4)
ui[43] = [button(-32, -32, 43) for n in range(17)]
write("Ui_Data/gap_game_ui.bytes", anim_file(ui))

clear = plain_anims([12, 58, 11, 2, 11, 11, 3, 1], {2, 4, 5})
column(clear[0], 0, 2, 4)
write("Ui_Data/gap_stage_clear.bytes", anim_file(clear))

write("Ui_Data/loading.bytes", anim_file([[(-32, -32, 0, 0, None), (-32, 64, 0, 1, None)]]))
write("Ui_Data/tuto_text.bytes", anim_file([[(-32, -32, 0, n, None) for n in range(9)]]))

def table(rows):
	out = struct.pack(">ii", len(rows), len(rows[0]))
	for row in rows:
		for v in row:
			out += struct.pack(">Bi", 0, v)
	return out

write("Data/ItemData.bytes", table([[1, 0, 0, 0], [2, 0, 0, 0], [3, 0, 0, 1], [4, 0, 3, 20],
	[5, 0, 5, 1], [6, 0, 3, 0], [7, 0, 0, 3], [8, 0, 5, 0]]))

tutorials = {(1, 0): 0, (1, 1): 1, (1, 2): 7, (5, 0): 2, (6, 0): 3, (10, 0): 4, (10, 1): 5, (12, 0): 6}
for theme in (0, 1):
	for stage in range(1, 14):
		lengths = [150, 150, 100] if stage == 1 else [300] * 3 if stage == 13 else [225] * 4
		rows = [[seg, length, tutorials.get((stage, seg), -1) if theme == 0 else -1] for seg, length in enumerate(lengths)]
		write("StageData/stage%d_%d.bytes" % (theme, stage), table(rows))

def chunk(kind, data):
	return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))

png = (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", 64, 64, 8, 0, 0, 0, 0))
	+ chunk(b"IDAT", zlib.compress(bytes(65 * 64))) + chunk(b"IEND", b""))
for folder, count in (("game_ui", 61), ("common", 49), ("stage_clear", 28), ("loading", 4), ("tutorial", 9)):
	for i in range(count):
		write("UI_Res/%s/%d.png" % (folder, i), png)

samples = bytes([128]) * 80
wav = (b"RIFF" + struct.pack("<I", 36 + len(samples)) + b"WAVEfmt "
	+ struct.pack("<IHHIIHH", 16, 1, 1, 8000, 8000, 1, 8) + b"data" + struct.pack("<I", len(samples)) + samples)
sounds = ["BGM/MenuBG", "BGM/theme0_BG", "BGM/theme1_BG", "BGM/theme0_result", "BGM/theme1_result"]
sounds += ["Effect/" + n for n in ("Unlock score PushPull Slide start beep door_crash object_crash gas ghost glue "
	"gas_mask spike shield running clover lightning item_0 sand_hour slash star_0 star_1 star_2 high_score "
	"check_point game_over have_key get_key danger time_0 devil break_glass").split()]
for name in sounds:
	write("Sound/%s.wav" % name, wav)

write("EFfect/star.prefab", b"")
